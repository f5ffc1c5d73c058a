/*
 * Gives derived controllers the current caller's numeric user id, read from the claims of the
 * authenticated request.
 */
using Microsoft.AspNetCore.Mvc;

namespace TorroNo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class BaseApiController : ControllerBase
    {
        /// <summary>
        /// Returns the current user id from the claim data
        /// </summary>
        protected int UserID => int.Parse(FindClaim(System.Security.Claims.ClaimTypes.NameIdentifier));

        /// <summary>
        /// Returns the value of the first claim of the given type, or null when the identity has
        /// none; UserID passes that straight to int.Parse, which throws on null or non-numeric
        /// text.
        /// </summary>
        private string FindClaim(string claimName)
        {
            var identity = HttpContext.User.Identity as System.Security.Claims.ClaimsIdentity;

            var claim = identity.FindFirst(claimName);

            if (claim == null)
                return null;

            return claim.Value;
        }
    }
}
