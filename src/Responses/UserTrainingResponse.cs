/*
 * User training link shaped for a response, matching UserTraining without its navigation
 * properties.
 */
namespace TorroNo.Responses {
    public class UserTrainingResponse {
        
        public int TrainingId { get; set; }
        public string? TrainingName { get; set; }

        public int TrainingCredits { get; set; }

        public DateTime takeTraining {get; set;}

        public bool Completed {get; set;}

        public int userId {get; set;}
    }
}
