/*
 * Request body that names, by id, the training a user wants to take.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Requests
{
    public class TrainingRequest
    {
        public int TrainingId { get; set;}
    }
}
