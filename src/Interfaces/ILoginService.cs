/*
 * Contract for logging in: a login request is turned into a token response.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface ILoginService
    {
        Task<TokenResponse> GenerateTokensAsync(LoginRequest request);
    }
}
