/*
 * Links a user to an e-mobility catalog entry. It keeps a copy of the entry's name and rent price
 * taken at creation, the rent flag from the request, and the rental start and end times.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace TorroNo.Models {
    public class UserEMobility {
        public string? EMobilityName { get; set; }

        public bool Rent { get; set; }

        public int RentPrice { get; set; }
        public int userId {get; set;}


        public DateTime RentStart { get; set; }

        public DateTime RentEnd {get; set;}

        public FenmebexUser ?FenmebexUser {get; set;}
        public int EMobilityId {get; set;}
        public EMobility ?EMobility {get; set;}
    }
}
