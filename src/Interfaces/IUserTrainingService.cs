/*
 * Contract for creating a user's training entry from a request and a user id.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IUserTrainingService
    {
        Task<PostResponse> CreateUserTraining(TrainingRequest request, int userId);
    }
}
