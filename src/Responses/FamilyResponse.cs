/*
 * Family id and name shaped for a response.
 */
namespace TorroNo.Responses {
    public class FamilyResponse {
        public int FamilyId { get; set; }
        public string? FamilyName { get; set; }
    }
}
