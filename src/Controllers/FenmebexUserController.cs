/*
 * Creates, reads, updates and deletes FenmebexUsers directly through the DataContext, without a
 * service layer. A lookup that finds nothing returns 400 "User Not Found."; every successful
 * create, update or delete saves and then returns the whole user table.
 */
using TorroNo.Data;
using TorroNo.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TorroNo.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class FenmebexUserController : ControllerBase
    {
        private readonly DataContext _context;
        public FenmebexUserController(DataContext context) {
            _context = context;
        }

        [HttpGet]
        public async Task<ActionResult<List<FenmebexUser>>> GetFenmebexUser()
        {
            return Ok(await _context.FenmebexUsers.ToListAsync());
        }

        [HttpGet("{username}")]
        public async Task<ActionResult<FenmebexUser>> GetFenmebexUser(string username)
        {
            // Returns the first user whose Username equals the route value exactly; any later
            // duplicates are not returned.
            var dbUser = await _context.FenmebexUsers.FirstOrDefaultAsync(u => u.Username == username);
            if (dbUser == null)
                return BadRequest("User Not Found.");

            return Ok(dbUser);
        }

        [HttpPost]
        public async Task<ActionResult<List<FenmebexUser>>> CreateFenmebexUser(FenmebexUser user)
        {
            // Add only stages the entity; nothing is written until SaveChangesAsync on the next
            // line.
            _context.FenmebexUsers.Add(user);
            await  _context.SaveChangesAsync();
            return Ok(await _context.FenmebexUsers.ToListAsync());
        }

        [HttpPut]
        public async Task<ActionResult<List<FenmebexUser>>> UpdateFenmebexUser(FenmebexUser user)
        {
            // FindAsync looks the user up by key from the body's userId; only first and last name
            // are copied, and every other field in the body is ignored.
            var dbUser = await _context.FenmebexUsers.FindAsync(user.userId);
            if (dbUser == null)
                return BadRequest("User Not Found.");

            dbUser.FirstName = user.FirstName;
            dbUser.LastName = user.LastName;

            await _context.SaveChangesAsync();
            return Ok(await _context.FenmebexUsers.ToListAsync());
        }

        /// <summary>
        /// Reached at api/FenmebexUser/{amount}, which separates it from the plain PUT; besides the
        /// names it adds the route amount to the stored balance.
        /// </summary>
        [HttpPut("{amount}")]
        public async Task<ActionResult<List<FenmebexUser>>> UpdateFenmebexUser(FenmebexUser user, int amount)
        {
            var dbUser = await _context.FenmebexUsers.FindAsync(user.userId);
            if (dbUser == null)
                return BadRequest("User Not Found.");

            dbUser.FirstName = user.FirstName;
            dbUser.LastName = user.LastName;
            // The balance grows by the route amount; a negative amount lowers it, so a balance of
            // 100 with amount -30 becomes 70.
            dbUser.Balance = dbUser.Balance + amount;

 

            await _context.SaveChangesAsync();
            return Ok(await _context.FenmebexUsers.ToListAsync());
        }


        [HttpDelete("{id}")]
        public async Task<ActionResult<List<FenmebexUser>>> DeleteFenmebexUser(int id)
        {
            var dbUser = await _context.FenmebexUsers.FindAsync(id);
            if (dbUser == null)
                return BadRequest("User Not Found.");

            // Remove marks the row deleted; it is removed from the database once SaveChangesAsync
            // runs.
            _context.FenmebexUsers.Remove(dbUser);
            await _context.SaveChangesAsync();
            return Ok(await _context.FenmebexUsers.ToListAsync());
        }
    }
} 
