/*
 * Contract for creating a user's education entry from a request and a user id.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IUserEducationService
    {
        Task<PostResponse> CreateUserEducation(EducationRequest request, int userId);
    }
}
