/*
 * Links a user to a training with a copy of its name and credits; UserTrainingService leaves
 * takeTraining and Completed unset when it creates the row.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace TorroNo.Models {
    public class UserTraining {
        public string? TrainingName { get; set; }

        public int TrainingCredits { get; set; }
        public int userId {get; set;}

        public DateTime takeTraining {get; set;}

        public bool Completed {get; set;}

        public FenmebexUser ?FenmebexUser {get; set;}
        public int TrainingId {get; set;}
        public Training ?Training {get; set;}

    }
}
