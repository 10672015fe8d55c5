namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Built-in fields of one product for the v2 API. Image fields are split into id, name and URL.
    /// </summary>
    public class ProductBase : EntityMetaBase
    {
        public int ProductId { get; set; }

        public string Sku { get; set; }

        public string VariantSku { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public bool DisplayOnWebsite { get; set; }

        public int SortOrder { get; set; }

        public int ParentCategoryId { get; set; }

        public string PrimaryImageId { get; set; }

        public string PrimaryImageName { get; set; }

        public string PrimaryImageUrl { get; set; }

        public string ThumbnailImageId { get; set; }

        public string ThumbnailImageName { get; set; }

        public string ThumbnailImageUrl { get; set; }
    }
}
