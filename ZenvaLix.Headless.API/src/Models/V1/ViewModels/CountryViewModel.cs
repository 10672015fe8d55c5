/*
 * A single country as returned in listings; its culture code, id and name are all marked required.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CountryViewModel
    {
        [Required]
        public string CultureCode { get; set; }
        [Required]
        public string Id { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
