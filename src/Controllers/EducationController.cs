/*
 * Lists the signed-in user's education entries and updates one by id. Both actions call
 * IEducationService with the user id from the token and return 422 with the service response when
 * Success is false.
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
    public class EducationController : BaseApiController{

        private readonly IEducationService educationService;

        public EducationController(IEducationService educationService)
        {
            this.educationService = educationService;
        }

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            var getEducationResponse = await educationService.GetEducation(UserID);


            if (!getEducationResponse.Success)
                return UnprocessableEntity(getEducationResponse);


            // Only id, credits, name and completion status are copied into each
            // UserEducationResponse; an empty list becomes an empty array.
            var educationResponse = getEducationResponse.UserEducations.ConvertAll(o => new UserEducationResponse
            {
                EducationId = o.EducationId,
                EducationCredits = o.EducationCredits,
                EducationName = o.EducationName,
                Completed = o.Completed

            });

            return Ok(educationResponse);
        }


        [HttpPut("{educationId}")]
        public async Task<IActionResult> Put(int educationId)
        {
            // Here the order is (userId, educationId), the reverse of the e-mobility and appliance
            // calls; both are int, so a swap compiles silently.
            var putEducationResponse = await educationService.PutEducation(UserID, educationId);

            if (!putEducationResponse.Success)
                return UnprocessableEntity(putEducationResponse);

            return Ok(putEducationResponse);
        }
    }

}
