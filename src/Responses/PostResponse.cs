/*
 * Result of the create calls; the shown services set only Success and the error fields.
 */
using TorroNo.Models;

namespace TorroNo.Responses
{
    public class PostResponse : BaseResponse
    {
        public Wallet? Wallet { get; set; }
    }
}
