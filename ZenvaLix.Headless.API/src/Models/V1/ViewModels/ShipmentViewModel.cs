/*
 * One shipment of a basket or order, with its own order lines, address, shipping method and
 * pricing. Name, id, price, price total, tax and tax rate are required non-null values.
 * ShipmentDiscount, DeliveryNote, TrackAndTrace, the address and the lines are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class ShipmentViewModel
    {
        public string DeliveryNote { get; set; }
        [Required]
        public string Id { get; set; }
        public IReadOnlyCollection<OrderLineViewModel> OrderLines { get; set; }
        public OrderAddressViewModel ShipmentAddress { get; set; }
        public decimal? ShipmentDiscount { get; set; }
        [Required]
        public string ShipmentName { get; set; }
        [Required]
        public decimal ShipmentPrice { get; set; }
        [Required]
        public decimal ShipmentPriceTotal { get; set; }
        [Required]
        public PurchaseOrderShippingMethodViewModel ShippingMethod { get; set; }
        [Required]
        public decimal Tax { get; set; }
        [Required]
        public decimal TaxRate { get; set; }
        public string TrackAndTrace { get; set; }
    }
}
