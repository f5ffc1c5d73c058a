/*
 * Lists a user's education rows and marks one of them completed, crediting its EducationCredits.
 * PutEducation returns a PutResponse error when the user is missing, has no matching row, or has
 * already completed it, so credits are granted only once per row. On success it updates the row,
 * the user's balance and the wallet, then saves all three together.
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
    public class EducationService : IEducationService
    {
        private readonly DataContext dataContext;

        public EducationService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetEducation(int userId)
        {
            List <UserEducation> education = await dataContext.UserEducation.Where(u => u.userId == userId).ToListAsync();

            // No rows yields a failure with code T04 rather than an empty success.
            if (education.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No educations found for this user",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                UserEducations = education
            };
        }

        public async Task<PutResponse> PutEducation(int userId, int educationId)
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

            UserEducation? userE = await dataContext.UserEducation.Include(u => u.FenmebexUser).Where(u => u.userId == userId && u.EducationId == educationId).FirstOrDefaultAsync();

            if (userE == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has no education",
                    ErrorCode = "T04"
                };
            }

            if (userE.Completed)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has already completed the education",
                    ErrorCode = "T05"
                };
            }

            // FirstAsync throws when the user has no wallet row, instead of returning an error
            // code.
            Wallet walletAttr = await dataContext.Wallet.Where(u => u.userId == userId).FirstAsync();

            userE.Completed = true;
            // No balance is checked here because credits only add: a balance of 5000 and 20
            // credits give 5020, which is copied to the wallet, whose EducationCreds also rises by
            // 20.
            user.Balance = user.Balance + userE.EducationCredits;
            walletAttr.Balance = user.Balance;
            walletAttr.EducationCreds = walletAttr.EducationCreds + userE.EducationCredits;

            await dataContext.SaveChangesAsync();
            return new PutResponse
            {
                Success = true,
                UserEducation = userE
            };
        }
    }
}
