/*
 * Result of creating a user's appliance link, carrying the created row.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class PostUserAppliancesResponse : BaseResponse
    {
        public UserAppliance? UserAppliance { get; set; }
    }
}
