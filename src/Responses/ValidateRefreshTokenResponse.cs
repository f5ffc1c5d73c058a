/*
 * ValidateRefreshTokenAsync sets userId only when the token checks out.
 */
namespace TorroNo.Responses
{
    public class ValidateRefreshTokenResponse : BaseResponse
    {
        public int userId { get; set; }
    }
}
