/*
 * Request body for an appliance: its id, an optional name and an integer price.
 */
namespace TorroNo.Requests
{
    public class AppliancesRequest
    {
        public int ApplianceId {get; set;}

        public string? Name {get; set;}

        public int Price {get; set;}
    }
}
