/*
 * Names a family; an optional UserFamily row holds the members listed for it.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class Family
    {
        [Key]
        public int FamilyId { get; set; }

        public string? FamilyName { get; set; }

        public UserFamily? UserFamily {get; set;}
    }
}
