/*
 * Catalog entry for a rentable electric vehicle type and its rent price, reachable from users
 * directly and through UserEMobility link rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorroNo.Models
{
    public class EMobility
    {
        [Key]
        public int EMobilityId { get; set; }

        public string EMobilityName { get; set; } = string.Empty;

        public int RentPrice { get; set; }

        public ICollection<FenmebexUser>? FenmebexUsers {get; set;}

        public List<UserEMobility>? UserEMobilites {get; set;}

    }
}
