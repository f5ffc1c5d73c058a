/*
 * User e-mobility link shaped for a response, matching UserEMobility without its navigation
 * properties: name, rent flag and price, ids and rental times.
 */
namespace TorroNo.Responses {
    public class UserEMobilityResponse {
        public string? EMobilityName { get; set; }

        public bool Rent { get; set; }

        public int RentPrice { get; set; }

        public int userId {get; set;}

        public int EMobilityId { get; set; }

        

        public DateTime RentStart { get; set; }

        public DateTime RentEnd {get; set;}
    }
}
