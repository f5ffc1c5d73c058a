/*
 * DashboardService.GetDashboard sets Dashboard only when Success is true.
 */
using TorroNo.Models;

namespace TorroNo.Responses {
    public class GetDashboardResponse : BaseResponse
    {
        public Dashboard? Dashboard { get; set; }
    }
}
