/*
 * Stores one issued refresh token as a Base64 SHA-256 hash of the user's salt plus the token,
 * never the token itself, tied to a user by userId.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace TorroNo.Models
{
    public class RefreshToken
    {
        public int Id {get; set;}
        public int userId {get; set;}
        public string? TokenHash {get; set;}
        public string? TokenSalt {get; set; }
        public DateTime Ts {get; set;}
        public DateTime ExpiryDate {get; set;}

        public virtual FenmebexUser? FenmebexUser {get; set; }
    }
}
