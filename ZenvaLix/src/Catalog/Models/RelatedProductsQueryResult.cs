namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// A page of related products with their relation type. TotalCount counts every relation of
    /// the product, not only the page.
    /// </summary>
    public class RelatedProductsQueryResult
    {
        public RelatedProductsQueryResult()
        {
            Items = new List<Item>();
        }

        public IList<Item> Items { get; set; }

        public int TotalCount { get; set; }

        /// <summary>
        /// Built-in fields of one related product. Image fields are split into id, name and URL.
        /// </summary>
        public class Item
        {
            public string Sku { get; set; }
            public string VariantSku { get; set; }
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public string CreatedBy { get; set; }
            public DateTime CreatedOn { get; set; }
            public string ModifiedBy { get; set; }
            public DateTime ModifiedOn { get; set; }
            public Guid Guid { get; set; }
            public bool DisplayOnWebsite { get; set; }
            public string LongDescription { get; set; }
            public string ShortDescription { get; set; }
            public string PrimaryImageUrl { get; set; }
            public string PrimaryImageName { get; set; }
            public string PrimaryImageId { get; set; }
            public string ThumbnailImageUrl { get; set; }
            public string ThumbnailImageName { get; set; }
            public string ThumbnailImageId { get; set; }
            public Definition Definition { get; set; }
            public int ProductId { get; set; }
            public ProductRelationType RelationType { get; set; }
        }

        /// <summary>
        /// Name and Guid of the definition the related product uses.
        /// </summary>
        public class Definition
        {
            public string Name { get; set; }
            public Guid Guid { get; set; }
        }
    }
}
