/*
 * Appliance catalog entity keyed by ApplianceId, with a name, an integer price, and navigations to
 * linked users and per-user appliance rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class Appliances
    {
        [Key]
        public int ApplianceId { get; set; }

        public string Name { get; set; } = string.Empty;

        public int Price { get; set; }

        public ICollection<FenmebexUser>? FenmebexUsers {get; set;}

        public List<UserAppliance>? UserAppliances {get; set;}
    }
}
