/*
 * A store with a required id and name and an optional description.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class StoreViewModel
    {
        public string Description { get; set; }
        [Required]
        public string Id { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
