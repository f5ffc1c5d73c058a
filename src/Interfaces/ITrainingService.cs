/*
 * Contract for reading a user's trainings and updating one by user id and training id.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface ITrainingService
    {
        Task<GetResponse> GetTraining(int userId);

        Task<PutResponse> PutTraining(int userId, int trainingId);
    }
}
