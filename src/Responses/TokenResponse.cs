/*
 * Holds the signed access token and the raw refresh token, of which only a hash is stored.
 */
namespace TorroNo.Responses
{
    public class TokenResponse : BaseResponse
    {
        public string? AccessToken { get; set; }
        public string? RefreshToken { get; set; }
    }
}
