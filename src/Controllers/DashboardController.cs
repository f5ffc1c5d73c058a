/*
 * Serves the signed-in user's dashboard and lets them change it by naming a service in the URL.
 * Both actions take the user id from the token claims and pass it to IDashboardService. A false
 * Success becomes 422 with the service response as the body.
 */
using TorroNo.Data;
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
    public class DashboardController : BaseApiController
    {
        private readonly DataContext _context;
        private readonly IDashboardService dashboardService;

        public DashboardController(DataContext context, IDashboardService dashboardService)
        {
            _context = context;
            this.dashboardService = dashboardService;
        }

        [HttpGet]
        public async Task<IActionResult> Get()
        {
            // The dashboard is chosen solely by the token's user id; no id is read from the
            // request.
            var getDashboardResponse = await dashboardService.GetDashboard(UserID); 


            if (!getDashboardResponse.Success)
                return UnprocessableEntity(getDashboardResponse);

            // The model is copied field by field into DashboardResponse, so a field added to one
            // type is dropped unless it is also added here.
            var db = getDashboardResponse.Dashboard;

            var dashboardResponse = new DashboardResponse
            {
                dashId = db.dashId,
                BioMass = db.BioMass,
                CarbonBalance = db.CarbonBalance,
                Veterinary = db.Veterinary,
                Energy = db.Energy,
                Healthcare = db.Healthcare,
                Internet = db.Internet,
                paidEnergy = db.paidEnergy,
                paidHealthcare = db.paidHealthcare,
                paidInternet = db.paidInternet,
                paidVeterinary = db.paidVeterinary,
                Username = db.Username
            };

            return Ok(dashboardResponse);
        }

        /// <summary>
        /// The service segment is passed to the service unchanged; which names it accepts is
        /// decided there.
        /// </summary>
        [HttpPut("{service}")]
        public async Task<IActionResult> Put(string service)
        {
            var putDashboardResponse = await dashboardService.PutDashboard(UserID, service);

            if (!putDashboardResponse.Success)
                return UnprocessableEntity(putDashboardResponse);

            // Success returns the whole service response rather than a reshaped body.
            return Ok(putDashboardResponse);
        }
    }
}
