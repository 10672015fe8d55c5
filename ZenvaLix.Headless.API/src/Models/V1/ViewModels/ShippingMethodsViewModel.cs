/*
 * One page of shipping methods; the list is required, and PagingToken, named as on catalogs and
 * price groups, asks for the next page.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// One page of shipping methods.
    /// </summary>
    public class ShippingMethodsViewModel
    {
        public string PagingToken { get; set; }
        [Required]
        public IReadOnlyCollection<ShippingMethodViewModel> ShippingMethods { get; set; }
    }
}
