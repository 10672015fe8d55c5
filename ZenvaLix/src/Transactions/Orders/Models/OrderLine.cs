namespace ZenvaLix.Transactions.Orders.Models
{
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// An order line as the v2 API shows it; amounts are in CurrencyIsoCode.
    /// </summary>
    public class OrderLine : EntityMetaBase
    {
        public string Name { get; set; }

        public string Sku { get; set; }

        public string VariantSku { get; set; }

        public int Quantity { get; set; }

        public decimal ListPrice { get; set; }

        public decimal Tax { get; set; }

        public decimal? Total { get; set; }

        public string CurrencyIsoCode { get; set; }
    }
}
