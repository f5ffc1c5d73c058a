/*
 * RegisterAsync echoes the new Username here only when registration succeeds.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class SignUpResponse : BaseResponse
    {
        public string? Username { get; set; }
    }
}
