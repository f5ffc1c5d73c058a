/*
 * Lists every family under GET api/Family through IFamilyService; no user id is used and the class
 * carries no [Authorize].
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
    public class FamilyController : BaseApiController
    {

        private readonly IFamilyService familyService;

        public FamilyController(IFamilyService familyService)
        {
            this.familyService = familyService;
        }

		[HttpGet]
        public async Task<IActionResult> Get()
        {
            var getFamilyResponse = await familyService.GetFamily();


            if (!getFamilyResponse.Success)
                return UnprocessableEntity(getFamilyResponse);


            // Only the id and name of each family are copied into FamilyResponse.
            var familyResponse = getFamilyResponse.Families.ConvertAll(o => new FamilyResponse
            {
                FamilyId = o.FamilyId,
                FamilyName = o.FamilyName

            });

            return Ok(familyResponse);
        }
    }
}
