/*
 * Response shape with the same counters, balance and month as the Wallet entity, keyed by userId
 * but without the wallet's own id.
 */
using TorroNo.Data;

namespace TorroNo.Responses
{
    public class WalletResponse
    {
        public int userId { get; set; }

        public int EnergyCons {get; set;}

        public int InternetCons {get; set;}

        public int HealthcareCons {get; set;}

        public int VeterinaryCons {get; set;}
        public int CarbonCreds {get; set;}

        public int BiomassCreds {get;set;}

        public int EMobCons {get; set;}

        public int AppliancesCons{get; set;}

        public int EducationCreds {get; set;}
        
        public int TrainingCreds {get; set;}
        public double Balance {get; set;}

        public string Month {get; set;}
    }
}
