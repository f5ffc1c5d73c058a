/*
 * Signs a user up for a training from the catalog. The user, the training and the user's dashboard
 * must exist, and the user must not already have that training. The new UserTraining row copies
 * the training's name and credits, while takeTraining and Completed stay at their defaults.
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
    public class UserTrainingService : IUserTrainingService
    {
        private readonly DataContext dataContext;
        
        public UserTrainingService(DataContext dataContext) {
            this.dataContext = dataContext;
        }

        public async Task<PostResponse> CreateUserTraining(TrainingRequest request, int userId)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);   
            if (user == null) {
                return new PostResponse { Success = false, Error = "User not found", ErrorCode = "T03" };
            }

            // FindAsync looks up by primary key, so TrainingId must match a catalog row exactly or
            // the result is T04.
            Training? trainingAttr = await dataContext.Training.FindAsync(request.TrainingId);
            if (trainingAttr == null) {
                return new PostResponse { Success = false, Error = "Training not found", ErrorCode = "T04" };
            }

            Dashboard? dashAttr = await dataContext.Dashboard.Where(d => d.userId == userId).FirstOrDefaultAsync();   
            if (dashAttr == null) {
                return new PostResponse { Success = false, Error = "User has no dashboard", ErrorCode = "T05" };
            }

            // All of the user's trainings are loaded and scanned, and a match on TrainingId
            // returns T56 before anything is added.
            List<UserTraining> usedAttr = await dataContext.UserTraining.Where(u => u.userId == userId).ToListAsync();

            if (usedAttr != null) {
                foreach (UserTraining attr in usedAttr) {
                    if (attr.TrainingId == request.TrainingId) {
                        return new PostResponse { Success = false, Error = "UserTraining already exists for this user", ErrorCode = "T56" };
                    }
                }
            }

            var userTraining = new UserTraining {
                userId = userId, 
                TrainingName = trainingAttr.TrainingName,
                TrainingCredits = trainingAttr.TrainingCredits,
                TrainingId = request.TrainingId
            };

            // AddAsync on the context picks the UserTraining set from the entity's type.
            await dataContext.AddAsync(userTraining);
            await dataContext.SaveChangesAsync();

            return new PostResponse {Success = true};
        }
    }
}
