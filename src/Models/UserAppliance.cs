/*
 * Per-user appliance row that links a user id and an appliance id, with its own name, price and
 * bought flag, plus navigations to both sides.
 */
namespace TorroNo.Models {
    public class UserAppliance {
        public string? Name { get; set; }

        public int Price { get; set; }
        public int userId {get; set;}

        public bool bought {get; set;}

        public FenmebexUser ?FenmebexUser {get; set;}
        public int ApplianceId {get; set;}
        public Appliances ?Appliance {get; set;}
    }
}
