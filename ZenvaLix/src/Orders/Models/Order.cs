namespace ZenvaLix.Orders.Models
{
    using System;
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// One order as the v2 order list shows it. Amounts are invariant-culture strings in the
    /// order's currency.
    /// </summary>
    public class Order : EntityMetaBase
    {
        public int Id { get; set; }

        public string OrderNumber { get; set; }

        public string Customer { get; set; }

        public string Email { get; set; }

        public string Store { get; set; }

        public DateTime OrderDate { get; set; }

        public string OrderStatus { get; set; }

        public string Currency { get; set; }

        public string SubTotal { get; set; }

        public string DiscountTotal { get; set; }

        public string TaxTotal { get; set; }

        public string ShippingTotal { get; set; }

        public string PaymentTotal { get; set; }

        public string Total { get; set; }

        public bool Editable { get; set; }
    }
}
