/*
 * Names a house that users can join or create at sign-up.
 */
using System.ComponentModel.DataAnnotations;

namespace TorroNo.Models
{
    public class House
    {
        [Key]
        public int HouseId {get; set; }

        public string? HouseName {get; set; }
    }
}
