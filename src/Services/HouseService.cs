/*
 * Reads every row of the House table through the injected DataContext and wraps the rows in a
 * GetResponse. An empty table is reported as a failure with code T04, not as an empty success.
 */
using TorroNo.Data;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TorroNo.Services
{
    public class HouseService : IHouseService
    {
        private readonly DataContext dataContext;

        public HouseService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetHouse()
        {
            List<House> houses = await dataContext.House.ToListAsync();

            // Callers must check Success, because Houses is set only on the success path.
            if (houses.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No houses found",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                Houses = houses
            };
        }
    }
}
