/*
 * Returns the signed-in user's wallet as a single object. IWalletService supplies the wallet for
 * the token's user id; a false Success gives 422, otherwise the model is reshaped into a
 * WalletResponse.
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
    public class WalletController : BaseApiController
    {

        private readonly IWalletService walletService;

        public WalletController(IWalletService walletService)
        {
            this.walletService = walletService;
        }

       
        [HttpGet]
        public async Task<IActionResult> Get()
        {
            var getWalletResponse = await walletService.GetWallet(UserID);


            if (!getWalletResponse.Success)
                return UnprocessableEntity(getWalletResponse);


            var o = getWalletResponse.Wallet;

            // The copy covers consumption, credit, balance and month fields one by one, so a field
            // added to the model is not returned unless it is also added here; userId comes from
            // the token.
            var walletResponse = new WalletResponse {
                userId = UserID,
                EnergyCons = o.EnergyCons,
                InternetCons = o.InternetCons,
                HealthcareCons = o.HealthcareCons,
                VeterinaryCons = o.VeterinaryCons,
                CarbonCreds = o.CarbonCreds,
                BiomassCreds = o.BiomassCreds,
                EMobCons = o.EMobCons,
                AppliancesCons = o.AppliancesCons,
                EducationCreds = o.EducationCreds,
                TrainingCreds = o.TrainingCreds,
                Balance = o.Balance,
                 Month   = o.Month
                
            };
            return Ok(walletResponse);
        }
 

    }

}
