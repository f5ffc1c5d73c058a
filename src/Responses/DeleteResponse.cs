/*
 * Empty result type for delete operations that carries no fields.
 */
namespace TorroNo.Responses
{
    public class DeleteResponse
    {
        public DeleteResponse() {}
    }
}
