/*
 * Account record for a user: login name, PBKDF2 password hash and salt, personal details, the
 * community, house and family ids chosen at sign-up, and navigations to the dashboard, catalog
 * enrolments and refresh tokens.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class FenmebexUser
    {
        /// <summary>
        /// Starts RefreshTokens as an empty set so a new user's token collection is never null.
        /// </summary>
        public FenmebexUser()
        {
            RefreshTokens = new HashSet<RefreshToken>();
        }
        [Key]
        public int userId {get; set;}
        public string? Username { get; set; }
        /// <summary>
        /// Holds a Base64 PBKDF2 hash, not the plain password, and LoginService compares it in
        /// constant time.
        /// </summary>
        public string? Password { get; set; }

        public string? Email { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? PhoneNumber { get; set; }
        public string? DateofBirth {get; set; }
        public bool InFamily { get; set;}
        public string? Country { get; set; }
        public string? Region { get; set; }
        /// <summary>
        /// Set to 1 at sign-up when no community is chosen, while house and family ids default to 0
        /// instead.
        /// </summary>
        public int CommunityId { get; set; }

        public int HouseId { get; set; }

        public int FamilyId { get; set; }

        public double Balance { get; set; }

        public string RefreshToken { get; set; } = string.Empty;
        
        /// <summary>
        /// Base64 of a 16-byte random salt, used both for the password hash and for hashing refresh
        /// tokens.
        /// </summary>
        public string PasswordSalt {get; set;}
        
        public DateTime TokenCreated {get; set;}

        public DateTime TokenExpires {get; set;}

        public Dashboard? Dashboard {get; set;}
        public ICollection<Training>? Trainings {get; set;}

        public List<UserTraining>? UserTrainings {get; set;}
        public ICollection<Education>? Educations {get; set;}
        public List<UserEducation>? UserEducations {get; set;}

        public ICollection<EMobility>? EMobilities {get; set;}
        public List<UserEMobility>? UserEMobilites {get; set;}

        public ICollection<Appliances>? Appliances {get; set;}
        public List<UserAppliance>? UserAppliances {get; set;}

        public virtual ICollection<RefreshToken> RefreshTokens { get; set; }
    }
}
