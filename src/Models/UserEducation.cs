/*
 * Links a user to an education and copies its name and credits at enrolment, with Completed
 * starting as false.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class UserEducation
    {
        public string EducationName { get; set; } = string.Empty;
        
        public int EducationCredits { get; set; }
        public int userId {get; set;}

        public FenmebexUser ?FenmebexUser {get; set;}

        public int EducationId {get;set;}
        public Education ?Education {get; set;}

        public bool Completed {get; set;} = false;
    }
}
