/*
 * Catalog entry for a training and the credits it gives; UserTraining rows copy its name and
 * credits when a user signs up for it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class Training
    {
        [Key]
        public int TrainingId { get; set; }

        public string TrainingName { get; set; } = string.Empty;

        public int TrainingCredits { get; set; } = 0;

        public ICollection<FenmebexUser>? FenmebexUsers {get; set;}

        public List<UserTraining>? UserTrainings {get; set;}
    }
}
