/*
 * Family link for one user with a single field for a member name.
 */
namespace TorroNo.Responses
{
    public class UserFamilyResponse
    {
        public int userId { get; set; }

        public int FamilyId { get; set; }

        public string? FamilyName {get; set; }

        public string? Member {get; set; }

    }
}
