/*
 * Reads and resets a user's wallet, which is found by userId. GetWallet returns the first matching
 * wallet, or T04 if there is none. PutWallet checks that the user and the wallet exist and, for
 * the attribute name EnergyCons, sets that counter to zero.
 */
using TorroNo.Data;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;

namespace TorroNo.Services
{
    public class WalletService: IWalletService
    {
        private readonly DataContext dataContext;

        public WalletService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        public async Task<GetResponse> GetWallet(int userId ) {
            Wallet? wallet = await dataContext.Wallet.Where(u => u.userId == userId).FirstOrDefaultAsync();
            if (wallet == null) {
                return new GetResponse { Success = false, Error = "No wallet found", ErrorCode = "T04" };
            }

            return new GetResponse { Success = true, Wallet = wallet };
    
        }

        /// <summary>
        /// Attr is compared as an exact string, so any other value makes no change, yet the save
        /// still runs and Success is true with the unchanged wallet.
        /// </summary>
        public async Task<PutResponse> PutWallet(int userId, string Attr) {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);
            if (user == null) {
                return new PutResponse { Success = false, Error = "User not found", ErrorCode = "T04" };
            }

            Wallet? walletAttr = await dataContext.Wallet.Where(u => u.userId == userId).FirstOrDefaultAsync();

            if (walletAttr == null) {
                return new PutResponse { Success = false, Error = "User has no wallet", ErrorCode = "T04" };
            }

            if (Attr == "EnergyCons") {
                walletAttr.EnergyCons = 0;
            }

            
            // Only the tracked wallet can have changed, so this save writes at most the EnergyCons
            // reset.
            await dataContext.SaveChangesAsync();

            return new PutResponse { Success = true, Wallet = walletAttr };

        }
    }
}
