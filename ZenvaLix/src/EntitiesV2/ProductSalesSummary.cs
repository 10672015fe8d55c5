namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Units sold and revenue for one product and currency, filled by ProductTop10Query.
    /// </summary>
    public class ProductSalesSummary
    {
        public string Name { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string ProductName { get; set; }
        public int TotalSales { get; set; }
        public decimal TotalRevenue { get; set; }
        public string Currency { get; set; }
    }
}
