/*
 * Sign-up form with account and personal fields plus three groups of flags for family, house and
 * community. Each group either joins an existing id, creates a new entry from the name fields, or
 * chooses neither.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Requests
{
    public class SignUpRequest
    {

        [Required]
        public string Username { get; set; }

        [Required]
        public string Password { get; set; }

        [Required]
        public string ConfirmPassword { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        public string DateofBirth {get; set;}

        public bool InFamily { get; set;}

        public string Country { get; set; }

        public string Region { get; set; }

        public bool Family { get; set; } // to check if user has a family

        public int familyId { get; set; } // the actual id of the family

        public string? FamilyName { get; set; }

        public string? Member1 { get; set; }

        public string? Member2 { get; set; }

        public bool NewFam {get; set; } // to check if user wants to create a new family

        /// <summary>
        /// When this is false, the user is placed in community 1 whatever CommunityId holds.
        /// </summary>
        public bool Community { get; set; }

        public int CommunityId { get; set; }

        public string? CommunityName { get; set; }

        public string? CommunityUsername { get; set; }

        public string? CommunityPassword { get; set; }

        public bool NewCom {get; set; }

        /// <summary>
        /// When this is false, HouseId and NewHouse are ignored and the user gets house id 0.
        /// </summary>
        public bool House { get; set; }

        public int HouseId { get; set; }

        public string? HouseName { get; set; }

        public bool NewHouse {get; set; }
        
    }
}
