/*
 * Lists the signed-in user's trainings and updates one by id. Both actions pass the token's user
 * id to ITrainingService and return 422 with the service response when Success is false.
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
    public class TrainingController : BaseApiController
    {

        private readonly ITrainingService trainingService;

        public TrainingController(ITrainingService trainingService)
        {
            this.trainingService = trainingService;
        }
        
        [HttpGet]
        public async Task<IActionResult> Get()
        {
            var getTrainingResponse = await trainingService.GetTraining(UserID);


            if (!getTrainingResponse.Success)
                return UnprocessableEntity(getTrainingResponse);


            // Each row keeps its credits, completion and takeTraining flags, while userId is taken
            // from the token and the claim is parsed again per element.
            var trainingResponse = getTrainingResponse.UserTrainings.ConvertAll(o => new UserTrainingResponse
            {
                TrainingId = o.TrainingId,
                TrainingCredits = o.TrainingCredits,
                TrainingName = o.TrainingName,
                Completed = o.Completed,
                takeTraining = o.takeTraining,
                userId = UserID
                
            });

            return Ok(trainingResponse);
        }

  
        [HttpPut("{trainingId}")]
        public async Task<IActionResult> Put(int trainingId)
        {
            // Arguments go as (userId, trainingId); both are int, so a swap would compile without
            // warning.
            var putTrainingResponse = await trainingService.PutTraining(UserID, trainingId);

            if (!putTrainingResponse.Success)
                return UnprocessableEntity(putTrainingResponse);

            return Ok(putTrainingResponse);
        }
    }

}
