/*
 * Contract for a user's appliances: reading them, updating one by appliance id and user id, and
 * posting a user appliance record.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IUserAppliancesService
    {
        Task<GetAppliancesResponse> GetUserAppliances(int userId);

        Task<PutResponse> PutAppliance(int appId, int userId);

        Task<PostUserAppliancesResponse> PostUserAppliances(UserAppliance userAppliance);
    }
}
