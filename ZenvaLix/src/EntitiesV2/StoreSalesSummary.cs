/*
 * Row of sales totals for one named entry: revenue, VAT, tax and shipping amounts in the given
 * currency, as returned by SPs.GetSalesTotals.
 */
namespace ZenvaLix.EntitiesV2
{
    public class StoreSalesSummary
    {
        public string Name { get; set; }
        public decimal Revenue { get; set; }
        public decimal VATTotal { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal ShippingTotal { get; set; }
        public string Currency { get; set; }
    }
}
