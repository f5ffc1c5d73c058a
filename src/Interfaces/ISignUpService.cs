/*
 * Contract for sign-up and session upkeep: checking a username, registering, validating a username
 * and refresh token pair, and revoking a user's tokens.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface ISignUpService
    {
        Task<bool> IfUsernameExistsAsync(string Username);

        Task<SignUpResponse> RegisterAsync(SignUpRequest request);

        Task<ValidateRefreshTokenResponse> ValidateRefreshTokenAsync(string? username, string? refreshToken);

        Task<LogoutResponse> RevokeTokenAsync(int userId);
    }
}
