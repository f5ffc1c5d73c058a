/*
 * Contract for creating a user's e-mobility entry from a request and a user id.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IUserEMobilityService
    {
        Task<PostResponse> CreateUserEMobility(EMobilityRequest request, int userId);
    }
}
