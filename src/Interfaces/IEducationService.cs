/*
 * Lists a user's education entries and updates one; the put takes the user id first.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IEducationService
    { 

		Task<GetResponse> GetEducation(int userId);

        Task<PutResponse> PutEducation(int userId, int educationId);
         

    }
}
