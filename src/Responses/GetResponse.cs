/*
 * Shared result for read calls, with one optional slot for each kind of data;
 * WalletService.GetWallet fills only Wallet and leaves the others null.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class GetResponse : BaseResponse {
        public List<Family>? Families { get; set; }
        public List<House>? Houses { get; set; }
        public List<Community>? Communities { get; set; }

        public List<UserEducation>? UserEducations { get; set; }

        public List<UserTraining>? UserTrainings {get; set;}

        public List<UserEMobility>? UserEMobilities {get; set;}

        public Wallet? Wallet { get; set; }
    }
}
