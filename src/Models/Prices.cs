/*
 * Holds the energy and internet prices and the healthcare and veterinary subscription fees, with
 * fixed defaults applied to each new instance that is not given other values.
 */
using Microsoft.AspNetCore.Identity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography.X509Certificates;


namespace TorroNo.Models {
    public class Prices {
        [Key]
        public int PricesId { get; set; }

        public int EnergyPrice {get; set;} = 100;

        public int InternetPrice {get; set;} = 50;

        public int HealthcareSub {get; set;} = 70;

        public int VeterinarySub {get; set;} = 80;
        
    }
}
