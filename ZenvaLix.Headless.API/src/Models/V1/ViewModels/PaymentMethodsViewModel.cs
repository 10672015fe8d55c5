/*
 * Carries one page of payment methods; the list is required, while NextPagingToken is optional and
 * asks for the following page.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    /// <summary>
    /// One page of payment methods.
    /// </summary>
    public class PaymentMethodsViewModel
    {
        public string NextPagingToken { get; set; }
        [Required]
        public IReadOnlyCollection<PaymentMethodViewModel> PaymentMethods { get; set; }
    }
}
