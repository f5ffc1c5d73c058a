/*
 * User education link shaped for a response, without its navigation properties.
 */
namespace TorroNo.Responses {
    public class UserEducationResponse {
        
        public int EducationId { get; set; }
        public string? EducationName { get; set; }

        public int EducationCredits { get; set; }

        public int userId {get; set;}

        public bool Completed {get; set;}
    }
}
