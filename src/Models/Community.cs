/*
 * Stores a community with a login name and a PBKDF2 password hash, and keeps that hash's random
 * salt beside it in Base64.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class Community
    {
        [Key]
        public int CommunityId {get; set; }

        public string? CommunityName { get; set; }

        public string? CommunityUsername {get; set; }

        public string? CommunityPassword {get; set; }

        public string? CommunityPasswordSalt {get; set; }
    }
}
