/*
 * Country listing response: a required collection of countries and an optional NextPagingToken,
 * the same name that the countries request accepts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class CountriesViewModel
    {
        [Required]
        public IReadOnlyCollection<CountryViewModel> Countries { get; set; }
        public string NextPagingToken { get; set; }
    }
}
