/*
 * Reads a user's training records and completes one of them, using the EF Core DataContext.
 * GetTraining returns every UserTraining row for the user and fails when there are none.
 * PutTraining marks one training as completed and adds its TrainingCredits to both the user's
 * balance and the user's wallet. All of these changes are persisted in one SaveChangesAsync call.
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
    public class TrainingService : ITrainingService
    {
        private readonly DataContext dataContext;

        public TrainingService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetTraining(int userId)
        {
            List <UserTraining> training = await dataContext.UserTraining.Where(u => u.userId == userId).ToListAsync();

            // An empty result is reported as a failure with code T04 instead of a success with an
            // empty list.
            if (training.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No trainings found for this user",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                UserTrainings = training
            };
        }

        public async Task<PutResponse> PutTraining(int userId, int trainingId)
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

            // The row must match both userId and trainingId; if several match, the first one is
            // used.
            UserTraining userT = await dataContext.UserTraining.Include(u => u.FenmebexUser).Where(u => u.userId == userId && u.TrainingId == trainingId).FirstOrDefaultAsync();

            if (userT == null)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has no training",
                    ErrorCode = "T04"
                };
            }

            // Completed stops the same credits from being awarded twice, so repeat calls return
            // T05 and change nothing.
            if (userT.Completed)
            {
                return new PutResponse
                {
                    Success = false,
                    Error = "User has already completed the training",
                    ErrorCode = "T05"
                };
            }

            // FirstAsync throws if the user has no Wallet row, so a wallet must exist before any
            // training can be completed.
            Wallet walletAttr = await dataContext.Wallet.Where(u => u.userId == userId).FirstAsync();

            userT.Completed = true;
            userT.takeTraining = DateTime.Now;
            // The wallet balance is copied from the updated user balance. For example, a balance
            // of 50 with 20 credits becomes 70 on both, and TrainingCreds grows by 20.
            user.Balance = user.Balance + userT.TrainingCredits;
            walletAttr.Balance = user.Balance;
            walletAttr.TrainingCreds = walletAttr.TrainingCreds + userT.TrainingCredits;

            // The training, user and wallet changes are saved together; an early return before
            // this point leaves the database unchanged.
            await dataContext.SaveChangesAsync(); 
            return new PutResponse
            {
                Success = true,
                UserTraining = userT
            };
        }
    }
}
