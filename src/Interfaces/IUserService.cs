/*
 * Contract for the account flow: login returns tokens, logout works on a user id, and signup
 * returns a sign-up response.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IUserService
    {
        Task<TokenResponse> LoginAsync(LoginRequest loginRequest);

        Task<LogoutResponse> LogoutAsync(int userId);

        Task<SignUpResponse> SignupAsync(SignUpRequest signupRequest);
    }
}
