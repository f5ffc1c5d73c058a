/*
 * Fetches all houses as a GetResponse, with no user id.
 */
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using System.Threading.Tasks;

namespace TorroNo.Interfaces
{
    public interface IHouseService
    {
	    Task<GetResponse> GetHouse();
    }
}
