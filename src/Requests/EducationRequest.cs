/*
 * Request body that names, by id, the education a user wants to enrol in.
 */
namespace TorroNo.Requests
{
    public class EducationRequest
    {
        public int EducationId { get; set;}
    }
}
