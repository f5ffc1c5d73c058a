/*
 * Catalog entry for an education and the credits it gives; UserEducation rows copy its name and
 * credits when a user enrols.
 */
using Microsoft.AspNetCore.Identity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography.X509Certificates;


namespace TorroNo.Models {
    public class Education {
        [Key]
        public int EducationId { get; set; }

        public string EducationName { get; set; } = string.Empty;

        public int EducationCredits { get; set; }

        public ICollection<FenmebexUser>? FenmebexUsers { get; set; }

        public List<UserEducation>? UserEducations { get; set; }
        
    }
}
