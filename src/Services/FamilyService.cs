/*
 * Reads every row of the Family table through the injected DataContext and wraps the rows in a
 * GetResponse. An empty table is reported as a failure with code T04, not as a successful empty
 * list.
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
    public class FamilyService : IFamilyService
    {
        private readonly DataContext dataContext;

        public FamilyService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetFamily()
        {
            List<Family> families = await dataContext.Family.ToListAsync();

            // Callers must check Success, because Families is set only on the success path.
            if (families.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No families found",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                Families = families
            };
        }
    }
}
