/*
 * One page of price groups; PagingToken asks for the next page, unlike the NextPagingToken name on
 * countries and payment methods.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PriceGroupsViewModel
    {
        public string PagingToken { get; set; }
        [Required]
        public IReadOnlyCollection<PriceGroupViewModel> PriceGroups { get; set; }
    }
}
