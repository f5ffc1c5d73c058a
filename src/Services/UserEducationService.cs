/*
 * Enrols a user in an education from the catalog. The user, the education and the user's dashboard
 * must exist, and a second enrolment in the same education is refused. It then saves a
 * UserEducation row with a copy of the education's name and credits, and Completed keeps its
 * default of false.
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
    public class UserEducationService : IUserEducationService
    {
        private readonly DataContext dataContext;
        
        public UserEducationService(DataContext dataContext) {
            this.dataContext = dataContext;
        }

        public async Task<PostResponse> CreateUserEducation(EducationRequest request, int userId)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);   
            if (user == null) {
                return new PostResponse { Success = false, Error = "User not found", ErrorCode = "T03" };
            }

            Education? educationAttr = await dataContext.Education.FindAsync(request.EducationId);
            if (educationAttr == null) {
                return new PostResponse { Success = false, Error = "Education not found", ErrorCode = "T04" };
            }

            // The dashboard is only checked for presence and is not changed by an enrolment.
            Dashboard? dashAttr = await dataContext.Dashboard.Where(d => d.userId == userId).FirstOrDefaultAsync();   
            if (dashAttr == null) {
                return new PostResponse { Success = false, Error = "User has no dashboard", ErrorCode = "T05" };
            }

            // The duplicate check runs in memory over the user's rows; an existing row with
            // EducationId 3 makes a new request for 3 return T56.
            List<UserEducation> usedAttr = await dataContext.UserEducation.Where(u => u.userId == userId).ToListAsync();

            if (usedAttr != null) {
                foreach (UserEducation attr in usedAttr) {
                    if (attr.EducationId == request.EducationId) {
                        return new PostResponse { Success = false, Error = "UserEducation already exists for this user", ErrorCode = "T56" };
                    }
                }
            }

            // Credits are copied at enrolment, so the row keeps the value the catalog had at that
            // time.
            var userEducation = new UserEducation {
                userId = userId, 
                EducationName = educationAttr.EducationName,
                EducationCredits = educationAttr.EducationCredits,
                EducationId = request.EducationId
            };

            await dataContext.AddAsync(userEducation);
            await dataContext.SaveChangesAsync();

            return new PostResponse {Success = true};
        }
    }
}
