/*
 * Holds one user's paid-service flags and the time each was paid, plus carbon and biomass
 * counters, linked to its user through userId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorroNo.Models
{
    public class Dashboard
    {
        [Key]
        public int dashId {get; set;}

        public string Username { get; set;} = string.Empty;

        /// <summary>
        /// ForeignKey names the FenmebexUser navigation, so userId is the column that ties this row
        /// to a user.
        /// </summary>
        [ForeignKey("FenmebexUser")]
        public int userId {get; set; }     

        public bool Energy {get; set;} = false;
        
        public bool Internet {get; set;} = false;

        public bool Veterinary {get; set;} = false;
        public bool Healthcare {get; set;} = false;

        public int CarbonBalance {get; set;} = 0;

        public int BioMass {get; set;} = 0;

        /// <summary>
        /// Stays at the default DateTime until the Energy flag is first set.
        /// </summary>
        public DateTime paidEnergy {get; set;}

        public DateTime paidInternet {get; set;}

        public DateTime paidVeterinary {get; set;}

        public DateTime paidHealthcare {get; set;}

        public FenmebexUser? FenmebexUser {get; set;}
    }
}
