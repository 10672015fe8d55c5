/*
 * Full order view returned to clients. It repeats most mini-basket fields but is a separate class
 * with a string Id. It adds an order number, status, completion date and additional addresses,
 * plus the billing, customer, discount and shipment parts of the full basket view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class GetOrderViewModel
    {
        public IReadOnlyCollection<OrderAddressViewModel> AdditionalAddresses { get; set; }
        public OrderAddressViewModel BillingAddress { get; set; }
        public BillingCurrencyViewModel BillingCurrency { get; set; }
        /// <summary>
        /// Nullable, so it can stay unset for an order that has no completion date, unlike the
        /// required CreatedDate.
        /// </summary>
        public DateTimeOffset? CompletedDate { get; set; }
        [Required]
        public DateTimeOffset CreatedDate { get; set; }
        [Required]
        public string CultureCode { get; set; }
        public CustomerViewModel Customer { get; set; }
        public decimal? Discount { get; set; }
        public IReadOnlyCollection<DiscountViewModel> Discounts { get; set; }
        public decimal? DiscountTotal { get; set; }
        [Required]
        public string Id { get; set; }
        public string Note { get; set; }
        public IReadOnlyCollection<OrderLineViewModel> OrderLines { get; set; }
        [Required]
        public string OrderNumber { get; set; }
        [Required]
        public OrderStatusViewModel OrderStatus { get; set; }
        public decimal? OrderTotal { get; set; }
        public decimal? PaymentTotal { get; set; }
        public IReadOnlyCollection<ShipmentViewModel> Shipments { get; set; }
        public decimal? ShippingTotal { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? Vat { get; set; }
        public IReadOnlyCollection<CustomPropertyViewModel> CustomProperties { get; set; }
    }
}
