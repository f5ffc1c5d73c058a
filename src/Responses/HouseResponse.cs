/*
 * House id and name shaped for a response.
 */
namespace TorroNo.Responses {
    public class HouseResponse {
        public int HouseId { get; set; }
        public string? HouseName { get; set; }
    }
}
