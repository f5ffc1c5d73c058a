/*
 * Lists up to two named members of a family; userId is filled in after the creating user has been
 * saved.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models{

    public class UserFamily
    {
        [Key]
        public int Id { get; set; }

        public string? Member1 {get; set; }
        public string? Member2 {get; set; }

        public int FamilyId { get; set; }

        public int userId { get; set;}

    }
}
