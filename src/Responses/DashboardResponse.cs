/*
 * Response shape that mirrors the Dashboard entity without its user link, so the paid flags,
 * counters and paid times can be returned without the related user object.
 */
namespace TorroNo.Responses
{
    public class DashboardResponse
    {
        public int dashId {get; set;}
        public string Username { get; set;} = string.Empty;         

        public bool Energy {get; set;} = false;
        
        public bool Internet {get; set;} = false;
        public bool Veterinary {get; set;} = false;
        public bool Healthcare {get; set;} = false;
        public int CarbonBalance {get; set;} = 0;
        public int BioMass {get; set;} = 0;

        public DateTime paidEnergy {get; set;}

        public DateTime paidInternet {get; set;}

        public DateTime paidVeterinary {get; set;}

        public DateTime paidHealthcare {get; set;}
    }
}
