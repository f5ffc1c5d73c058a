/*
 * Result of RevokeTokenAsync, using only the common success and error fields.
 */
namespace TorroNo.Responses
{
    public class LogoutResponse : BaseResponse
    {
        public LogoutResponse() {
            
        }
    }
}
