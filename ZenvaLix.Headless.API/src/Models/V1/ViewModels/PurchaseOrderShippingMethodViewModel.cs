/*
 * Shipping method on an order together with the payment methods eligible for it;
 * DefaultPaymentMethod is optional and EligiblePaymentMethods is marked required.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PurchaseOrderShippingMethodViewModel
    {
        public PaymentMethodViewModel DefaultPaymentMethod { get; set; }
        [Required]
        public IReadOnlyCollection<PaymentMethodViewModel> EligiblePaymentMethods { get; set; }
        [Required]
        public string Id { get; set; }
        [Required]
        public string Name { get; set; }
    }
}
