/*
 * Lists a user's e-mobility rows and rents one of them by charging its rent price. PutEMobility
 * checks four things in order: that the user exists, that the user has the row, that the row is
 * not already rented, and that the balance covers the price. It then updates the row, the user's
 * balance and the user's wallet, and saves all of them in one SaveChanges call. Each failed check
 * returns a PutResponse with an error code instead of throwing.
 */
using TorroNo.Data;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TorroNo.Services
{
    public class EMobilityService : IEMobilityInterface
    {
        private readonly DataContext dataContext;

        public EMobilityService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetUserEMobility(int userId)
        {
            List <UserEMobility> emobility = await dataContext.UserEMobility.Where(u => u.userId == userId).ToListAsync();

            // An empty result is a failure with code T04, not an empty success.
            if (emobility.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No emobilities found for this user",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                UserEMobilities = emobility
            };
        }

        public async Task<PutResponse> PutEMobility(int eMobilityId, int userId)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);

            if (user == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User not found",
                    ErrorCode = "T04"
                };
            }

            UserEMobility? userE = await dataContext.UserEMobility.Include(u => u.FenmebexUser).Where(u => u.userId == userId && u.EMobilityId == eMobilityId).FirstOrDefaultAsync();

            if (userE == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has no emobilities",
                    ErrorCode = "T04"
                };
            }

            if (userE.Rent)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has already rented the emobility",
                    ErrorCode = "T05"
                };
            }

            // A balance exactly equal to the price passes, because only a strictly smaller balance
            // is refused.
            if (user.Balance < userE.RentPrice)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "Insufficient balance",
                    ErrorCode = "T14"
                };
            }

            // FirstAsync throws if the user has no wallet row, unlike the checks above, which
            // return error codes.
            Wallet walletAttr = await dataContext.Wallet.Where(u => u.userId == userId).FirstAsync();

            userE.Rent = true;
            userE.RentStart = DateTime.Now;
            // With a balance of 5000 and a rent price of 5, the user ends at 4995, the wallet
            // balance is set to that same 4995, and EMobCons grows by 5.
            user.Balance = user.Balance - userE.RentPrice;
            walletAttr.Balance = user.Balance;
            walletAttr.EMobCons = walletAttr.EMobCons + userE.RentPrice;

            await dataContext.SaveChangesAsync();
            return new PutResponse
            {
                Success = true,
                UserEMobility = userE
            };
        }
    }
}
