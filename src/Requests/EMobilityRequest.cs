/*
 * Request body for taking an e-mobility entry; the service reads only EMobilityId and Rent from
 * it.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Requests
{
    public class EMobilityRequest
    {
        public int EMobilityId {get; set;}

        public string? EMobilityName {get; set;}

        public int RentPrice {get; set;}

        public bool Rent {get; set;}

    }
}
