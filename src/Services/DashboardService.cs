/*
 * Reads and updates a user's dashboard row, which is found by userId. GetDashboard returns the
 * first matching row, or error T05 if there is none. PutDashboard first checks that the user and
 * the dashboard exist, then treats the category string as one of four services. If that service's
 * flag is still false, it sets the flag, stamps the UTC paid time and saves. If the flag is
 * already true, it returns an error without saving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TorroNo.Data;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;

namespace TorroNo.Services
{
    public class DashboardService : IDashboardService
    {
        private readonly DataContext dataContext;

        public DashboardService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        public async Task<GetDashboardResponse> GetDashboard(int userId)
        {
            // FirstOrDefaultAsync picks one row if several share the userId; RegisterAsync creates
            // one per user.
            Dashboard? dash = await dataContext.Dashboard.Where(d => d.userId == userId).FirstOrDefaultAsync();
            if(dash == null)
            {
                return new GetDashboardResponse { Success = false, Error = "User has no dashboard", ErrorCode = "T05" };
            }

            return new GetDashboardResponse { Success = true, Dashboard = dash };
        
        }

        /// <summary>
        /// category is matched by exact, case-sensitive string equality against four names, so
        /// anything else, such as "energy", falls through to the final error.
        /// </summary>
        public async Task<PutDashboardResponse> PutDashboard(int userId, string category)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.FindAsync(userId);
            if (user == null) {
                return new PutDashboardResponse { Success = false, Error = "User not found", ErrorCode = "T03" };
            }

            Dashboard? dash = await dataContext.Dashboard.Where(d => d.userId == userId).FirstOrDefaultAsync();
            if(dash == null)
            {
                return new PutDashboardResponse { Success = false, Error = "User has no dashboard", ErrorCode = "T05" };
            }

            // Paying is one-way, because the flag only goes from false to true here. A second
            // Energy call therefore returns the already-paid error and leaves paidEnergy
            // unchanged.
            if (category == "Energy")
            {
                if(dash.Energy == false)
                {
                    // The time is set before SaveChangesAsync so both changes reach the database
                    // in the same save.
                    dash.paidEnergy = DateTime.UtcNow;
                    dash.Energy = true;
                    await dataContext.SaveChangesAsync();

                    return new PutDashboardResponse { Success = true, Dashboard = dash };
                }
                return new PutDashboardResponse { Success = false, Error = "User has already paid", ErrorCode = "T05" };
            }

            if (category == "Internet")
            {
                if(dash.Internet == false)
                {
                    dash.paidInternet = DateTime.UtcNow;
                    dash.Internet = true;
                    await dataContext.SaveChangesAsync();

                    return new PutDashboardResponse { Success = true, Dashboard = dash };
                }
                return new PutDashboardResponse { Success = false, Error = "User has already paid", ErrorCode = "T05" };
            }

            if (category == "Veterinary")
            {
                if(dash.Veterinary == false)
                {
                    dash.paidVeterinary = DateTime.UtcNow;
                    dash.Veterinary = true;
                    await dataContext.SaveChangesAsync();

                    return new PutDashboardResponse { Success = true, Dashboard = dash };
                }
                return new PutDashboardResponse { Success = false, Error = "User has already subscribed", ErrorCode = "T05" };
            }

            if (category == "Healthcare")
            {
                if(dash.Healthcare == false)
                {
                    dash.paidHealthcare = DateTime.UtcNow;
                    dash.Healthcare = true;
                    await dataContext.SaveChangesAsync();

                    return new PutDashboardResponse { Success = true, Dashboard = dash };
                }
                return new PutDashboardResponse { Success = false, Error = "User has already paid", ErrorCode = "T05" };
            }

            // Reached only when category matched none of the four names, and nothing is saved.
            return new PutDashboardResponse { Success = false, Error = "Wrong input in category", ErrorCode = "T05" };
        }

    }
}
