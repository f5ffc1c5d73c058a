/*
 * Catalog e-mobility entry shaped for a response, with name, rent price and id.
 */
namespace TorroNo.Responses {
    public class EMobilityResponse {
        public string? EMobilityName { get; set; }

        public int RentPrice { get; set; }

        public int EMobilityId { get; set; }
    }
}
