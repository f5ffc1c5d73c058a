/*
 * Shared result for update calls, with one optional slot for each kind of record;
 * WalletService.PutWallet fills Wallet with the updated row.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class PutResponse : BaseResponse
    {
        public UserEducation? UserEducation { get; set; }
        public UserTraining? UserTraining { get; set; }

        public UserEMobility? UserEMobility { get; set; }


        public UserAppliance? UserAppliance { get; set; }
        
        public Wallet? Wallet { get; set; }

    }
}
