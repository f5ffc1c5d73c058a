/*
 * Lists the signed-in user's e-mobility options and records the choice of one of them. Both
 * actions delegate to IEMobilityInterface with the user id taken from the token, and map a false
 * Success to 422.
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
    public class EMobilityController : BaseApiController
    {

        private readonly IEMobilityInterface emobilityService;

        public EMobilityController(IEMobilityInterface emobilityService)
        {
            this.emobilityService = emobilityService;
        }

        [HttpGet]
        public async Task<IActionResult> Get(int id)
        {
            // Rows are selected only by the token's user id.
            var getUserEMobilityResponse = await emobilityService.GetUserEMobility(UserID);


            if (!getUserEMobilityResponse.Success)
                return UnprocessableEntity(getUserEMobilityResponse);


            // userId is filled from UserID rather than the model; because UserID is a property,
            // the claim is parsed again for every element.
            var useremobilityResponse = getUserEMobilityResponse.UserEMobilities.ConvertAll(o => new UserEMobilityResponse
            {
                EMobilityId = o.EMobilityId,
                RentPrice = o.RentPrice,
                EMobilityName = o.EMobilityName,
                userId = UserID,                 
                Rent = o.Rent,
        });

            return Ok(useremobilityResponse);
        }


        [HttpPut("{emobilityId}")]
        public async Task<IActionResult> Put(int emobilityId)
        {
            // Arguments go in (eMobilityId, userId) order to match the interface; both are int, so
            // swapping them would still compile.
            var putEMobilityResponse = await emobilityService.PutEMobility(emobilityId, UserID);

            if (!putEMobilityResponse.Success)
                return UnprocessableEntity(putEMobilityResponse);

            return Ok(putEMobilityResponse);
        }

    }

}
