/*
 * Lists every community under GET api/Community, with no user id involved and no [Authorize] on
 * the class. Each model returned by ICommunityService is copied into a CommunityResponse.
 */
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace TorroNo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CommunityController : ControllerBase {

        private readonly ICommunityService communityService;

        public CommunityController(ICommunityService communityService)
        {
            this.communityService = communityService;
        }
       
        [HttpGet]
        public async Task<IActionResult> Get()
        {
            var getCommunityResponse = await communityService.GetCommunity();


            // A failed lookup returns 422 with the service's own response as the body.
            if (!getCommunityResponse.Success)
                return UnprocessableEntity(getCommunityResponse);


            // ConvertAll maps one model to one response, so an empty list yields an empty JSON
            // array and order is preserved.
            var communityResponse = getCommunityResponse.Communities.ConvertAll(o => new CommunityResponse
            {
                CommunityId = o.CommunityId,
                CommunityName = o.CommunityName,
                CommunityPassword = o.CommunityPassword,
                CommunityUsername = o.CommunityUsername

            });

            return Ok(communityResponse);
        }

       
    }

}
