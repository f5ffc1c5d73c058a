/*
 * Adds a link between a user and an e-mobility catalog entry. The user, the catalog entry and the
 * user's dashboard must all exist, and the user must not already hold a link to the same entry.
 * The new row copies the entry's name and rent price and takes the rent flag from the request.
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
    public class UserEMobilityService : IUserEMobilityService
    {
        private readonly DataContext dataContext;
        
        public UserEMobilityService(DataContext dataContext) {
            this.dataContext = dataContext;
        }

        public async Task<PostResponse> CreateUserEMobility(EMobilityRequest request, int userId)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);   
            if (user == null) {
                return new PostResponse { Success = false, Error = "User not found", ErrorCode = "T03" };
            }

            EMobility? eMobilityAttr = await dataContext.EMobility.FindAsync(request.EMobilityId);
            if (eMobilityAttr == null) {
                return new PostResponse { Success = false, Error = "EMobility not found", ErrorCode = "T04" };
            }

            // A user without a dashboard is refused, even though the dashboard is not changed
            // here.
            Dashboard? dashAttr = await dataContext.Dashboard.Where(d => d.userId == userId).FirstOrDefaultAsync();   
            if (dashAttr == null) {
                return new PostResponse { Success = false, Error = "User has no dashboard", ErrorCode = "T05" };
            }

            // Loads all of the user's links and compares ids in memory; asking again for
            // EMobilityId 1 when a link to 1 exists returns T56.
            List<UserEMobility> usedAttr = await dataContext.UserEMobility.Where(u => u.userId == userId).ToListAsync();

            if (usedAttr != null) {
                foreach (UserEMobility attr in usedAttr) {
                    if (attr.EMobilityId == request.EMobilityId) {
                        return new PostResponse { Success = false, Error = "UserEMobility already exists for this user", ErrorCode = "T56" };
                    }
                }
            }

            // Name and price are copied from the catalog row, not from the request, so any request
            // values for them are ignored.
            var userEMobility = new UserEMobility {
                userId = userId, 
                EMobilityName = eMobilityAttr.EMobilityName,
                RentPrice = eMobilityAttr.RentPrice,
                Rent = request.Rent,
                EMobilityId = request.EMobilityId
            };

            await dataContext.AddAsync(userEMobility);
            await dataContext.SaveChangesAsync();

            return new PostResponse {Success = true};
        }
    }
}
