/*
 * Lists a user's e-mobility options and records a choice; the put takes the e-mobility id before
 * the user id.
 */
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using System.Threading.Tasks;

namespace TorroNo.Interfaces
{
    public interface IEMobilityInterface
    {
        Task<GetResponse> GetUserEMobility(int userId);

        Task<PutResponse> PutEMobility(int eMobilityId, int userId);

    }
}
