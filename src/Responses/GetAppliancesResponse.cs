/*
 * Result of reading a user's appliance links, plus the common success fields.
 */
using TorroNo.Models;
using System.Collections.Generic;

namespace TorroNo.Responses
{
    public class GetAppliancesResponse : BaseResponse
    {
        public List<UserAppliance>? UserAppliances { get; set; }
    }
}
