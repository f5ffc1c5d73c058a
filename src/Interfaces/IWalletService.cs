/*
 * Contract for reading a user's wallet and for updating it with a user id and a string argument.
 */
using System.Threading.Tasks;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;

namespace TorroNo.Interfaces
{
    public interface IWalletService
    {
        Task<GetResponse> GetWallet(int userId);

        Task<PutResponse> PutWallet(int userId, string Attr);
    }
}
