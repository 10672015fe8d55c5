/*
 * Full basket view that extends the mini basket with billing address and currency, customer,
 * discounts and shipments, all optional here.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class GetBasketViewModel : MiniBasketViewModel
    {
        public OrderAddressViewModel BillingAddress { get; set; }
        public BillingCurrencyViewModel BillingCurrency { get; set; }
        public CustomerViewModel Customer { get; set; }
        public IReadOnlyCollection<DiscountViewModel> Discounts { get; set; }
        public IReadOnlyCollection<ShipmentViewModel> Shipments { get; set; }
    }
}
