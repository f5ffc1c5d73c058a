/*
 * PutDashboard returns the updated Dashboard here only on success.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class PutDashboardResponse : BaseResponse
    {
        public Dashboard? Dashboard { get; set; }
    }
}
