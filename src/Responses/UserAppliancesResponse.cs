/*
 * Response shape for one user appliance: the owner id, appliance id, name, price and bought flag.
 */
namespace TorroNo.Responses {
    public class UserAppliancesResponse {
        public int userId {get; set;}

        public int ApplianceId { get; set; }

        public string? Name { get; set; }

        public int Price { get; set; }

        public bool bought {get; set;}
    }
}
