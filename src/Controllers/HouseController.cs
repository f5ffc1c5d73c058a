/*
 * Lists every house under GET api/House through IHouseService, without using the caller's id.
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
    public class HouseController : BaseApiController
    {

        private readonly IHouseService houseService;

        public HouseController(IHouseService houseService)
        {
            this.houseService = houseService;
        }

		[HttpGet]
        public async Task<IActionResult> Get()
        {
            var getHouseResponse = await houseService.GetHouse();


            if (!getHouseResponse.Success)
                return UnprocessableEntity(getHouseResponse);


            // Only the id and name of each house are copied into HouseResponse.
            var houseResponse = getHouseResponse.Houses.ConvertAll(o => new HouseResponse
            {
                HouseId = o.HouseId,
                HouseName = o.HouseName

            });

            return Ok(houseResponse);
        }
    }

}
