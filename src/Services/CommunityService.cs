/*
 * Reads every row of the Community table through the injected DataContext and wraps the rows in a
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
    public class CommunityService : ICommunityService
    {
        private readonly DataContext dataContext;

        public CommunityService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<GetResponse> GetCommunity()
        {
            List<Community> communities = await dataContext.Community.ToListAsync();

            // Callers must check Success, because Communities is set only on the success path.
            if (communities.Count == 0)
            {
                return new GetResponse
                {
                    Success = false,
                    Error = "No communities found",
                    ErrorCode = "T04"
                };
            }

            return new GetResponse
            {
                Success = true,
                Communities = communities
            };
        }
    }
}
