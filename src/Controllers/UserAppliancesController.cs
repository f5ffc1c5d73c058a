/*
 * Lists the signed-in user's appliances, records a purchase and updates one appliance by id. All
 * three actions go through IUserAppliancesService with the user id from the token. A false Success
 * becomes 422 with the service response as the body.
 */
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace TorroNo.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class UserAppliancesController : BaseApiController
    {

        private readonly IUserAppliancesService userappliancesService;

        public UserAppliancesController(IUserAppliancesService userappliancesService)
        {
            this.userappliancesService = userappliancesService;
        }


        [HttpGet]
        public async Task<IActionResult> Get()
        {
            var getAppliancesResponse = await userappliancesService.GetUserAppliances(UserID);


            if (!getAppliancesResponse.Success)
                return UnprocessableEntity(getAppliancesResponse);


            var appResponse = getAppliancesResponse.UserAppliances.ConvertAll( o=> new UserAppliancesResponse
            {
                userId=UserID,
                ApplianceId = o.ApplianceId,
                Name = o.Name,
                Price = o.Price,
                bought = o.bought

            });

            return Ok(appResponse);
        }


        [HttpPost]
        public async Task<IActionResult> Post(AppliancesRequest appRequest)
        {
            // The stored record is built on the server: bought is always true and userId comes
            // from the token, so the request supplies only the appliance id, name and price.
            var app = new UserAppliance
            {
                ApplianceId = appRequest.ApplianceId,
                Name = appRequest.Name,
                Price = appRequest.Price,
                bought = true,
                userId = UserID
            };
            
            var postUserApplianceResponse = await userappliancesService.PostUserAppliances(app);

            if (!postUserApplianceResponse.Success)
                return UnprocessableEntity(postUserApplianceResponse);

            // The response echoes the appliance the service returned, with userId again taken from
            // the token rather than from that appliance.
            var postResponse = new UserAppliancesResponse
                {
                    ApplianceId = postUserApplianceResponse.UserAppliance.ApplianceId,
                    Name = postUserApplianceResponse.UserAppliance.Name,
                    Price = postUserApplianceResponse.UserAppliance.Price,
                    bought = postUserApplianceResponse.UserAppliance.bought,
                    userId = UserID

                };
            return Ok(postResponse);
        }

        [HttpPut("{appId}")]
        public async Task<IActionResult> Put(int appId)
        {
            // Arguments go as (appId, userId), the same order as the e-mobility call but the
            // reverse of education and training.
            var putResponse = await userappliancesService.PutAppliance(appId, UserID);

            if (!putResponse.Success)
                return UnprocessableEntity(putResponse);

            return Ok(putResponse);
        }

    }

}
