/*
 * Lists a user's appliances, buys one, or adds a new one, using the EF Core DataContext.
 * GetUserAppliances returns the user's UserAppliance rows and fails when there are none.
 * PutAppliance buys an appliance already linked to the user that is not yet bought, while
 * PostUserAppliances inserts a new appliance and charges for it. Both check that the user exists
 * and can afford the price. Both then debit FenmebexUser.Balance, copy the result to the user's
 * Wallet, add the price to AppliancesCons, and save once.
 */
using TorroNo.Data;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TorroNo.Services
{
    public class UserAppliancesService : IUserAppliancesService
    {
        private readonly DataContext dataContext;

        public UserAppliancesService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetAppliancesResponse> GetUserAppliances(int userId)
        {
            List<UserAppliance> appliances = await dataContext.UserAppliance.Where(u => u.userId == userId).ToListAsync();

            // No rows gives a failure with code T04 instead of an empty success.
            if (appliances.Count == 0)
            {
                return new GetAppliancesResponse
                {
                    Success = false,
                    Error = "No appliances found",
                    ErrorCode = "T04"
                };
            }

            return new GetAppliancesResponse
            {
                Success = true,
                UserAppliances = appliances
            };
        }

        public async Task<PutResponse> PutAppliance(int appId, int userId)
        {
            FenmebexUser user = await dataContext.FenmebexUsers.FindAsync(userId);

            if (user == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User not found",
                    ErrorCode = "T04"
                };
            }

            // The appliance must already be linked to this user; appId alone does not match a row.
            UserAppliance userE = await dataContext.UserAppliance.Include(u => u.FenmebexUser).Where(u => u.userId == userId && u.ApplianceId == appId).FirstOrDefaultAsync();

            if (userE == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has no emobilities",
                    ErrorCode = "T04"
                };
            }

            // The bought flag prevents charging twice, so repeat calls return T05 and change
            // nothing.
            if (userE.bought)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has already bought the appliance",
                    ErrorCode = "T05"
                };
            }

            // A price equal to the balance passes and leaves a balance of zero. A balance of 100
            // against a price of 120 returns T14.
            if (user.Balance < userE.Price)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "Insufficient balance",
                    ErrorCode = "T14"
                };
            }
            // FirstAsync throws if no Wallet row exists for the user.
            Wallet walletAttr = await dataContext.Wallet.Where(u => u.userId == userId).FirstAsync();
            userE.bought = true;
            // With a balance of 100 and a price of 30, both the user and wallet balances become
            // 70, and AppliancesCons rises by 30.
            user.Balance = user.Balance - userE.Price;
            walletAttr.Balance = user.Balance;
            walletAttr.AppliancesCons = walletAttr.AppliancesCons + userE.Price;

            await dataContext.SaveChangesAsync();
            return new PutResponse
            {
                Success = true,
                UserAppliance = userE
            };
        }

        public async Task<PostUserAppliancesResponse> PostUserAppliances(UserAppliance userAppliance)
        {
            // The new row is only tracked at this point; it reaches the database together with the
            // balance updates in the later SaveChangesAsync.
            await dataContext.UserAppliance.AddAsync(userAppliance);

            FenmebexUser user = await dataContext.FenmebexUsers.FindAsync(userAppliance.userId);

            if (user == null)
            {
                return new PostUserAppliancesResponse
                {
                    Success = false,
                    Error = "User not found",
                    ErrorCode = "T04"
                };
            }

            // On insufficient balance this method saves nothing. For example, a balance of 40
            // against a price of 50 returns T14.
            if (user.Balance < userAppliance.Price)
            {
                return new PostUserAppliancesResponse
                {
                    Success = false,
                    Error = "Insufficient balance",
                    ErrorCode = "T14"
                };
            }

            Wallet walletAttr = await dataContext.Wallet.Where(u => u.userId == userAppliance.userId).FirstAsync();
            user.Balance = user.Balance - userAppliance.Price;
            walletAttr.Balance = user.Balance;
            walletAttr.AppliancesCons = walletAttr.AppliancesCons + userAppliance.Price;

            // SaveChangesAsync returns the number of rows written, and the check below compares
            // that count against zero.
            var postResponse = await dataContext.SaveChangesAsync();

            if (postResponse >= 0)
            {
                return new PostUserAppliancesResponse
                {
                    Success = true,
                    UserAppliance = userAppliance
                };
            }

            return new PostUserAppliancesResponse
            {
                Success = false,
                Error = "Unable to add user appliance",
                ErrorCode = "T05"
            };
        }
    }
}
