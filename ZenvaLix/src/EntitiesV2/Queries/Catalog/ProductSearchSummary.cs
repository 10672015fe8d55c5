/*
 * Plain data holder for one product row in a search summary, with no behavior; ParentProductId is
 * nullable, unlike ProductId, so a row need not carry a parent.
 */
namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ProductSearchSummary
    {
        public int ProductId { get; set; }
        public int? ParentProductId { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
        public string Name { get; set; }
        public string ParentName { get; set; }
        public bool DisplayOnSite { get; set; }
        public string DisplayName { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int ProductDefinitionId { get; set; }
        public string ProductDefinitionDisplayName { get; set; }
        public string PriceCurrency { get; set; }
        public decimal PriceAmount { get; set; }
    }
}
