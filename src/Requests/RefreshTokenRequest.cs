/*
 * Carries a user id and the raw refresh token value to be checked.
 */
namespace TorroNo.Requests
{
    public class RefreshTokenRequest
    {
        public int UserId { get; set; }
        public string? RefreshToken { get; set; }
    }
}
