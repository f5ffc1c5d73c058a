/*
 * Reads a user's dashboard and updates it by service name; both calls take the user id first.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IDashboardService 
    {
        Task<GetDashboardResponse> GetDashboard(int userId);

        Task<PutDashboardResponse> PutDashboard(int userId, string service);
    }
}
