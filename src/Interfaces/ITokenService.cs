/*
 * Contract for issuing a user's access and refresh token pair and for checking a submitted refresh
 * token.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface ITokenService
    {
        Task<Tuple<string, string>> GenerateTokensAsync(int userId);

        Task<ValidateRefreshTokenResponse> ValidateRefreshTokenAsync(RefreshTokenRequest refreshTokenRequest);
    }
}
