/*
 * Describes how a product is indexed: the constructor keys each document by the Guid's string
 * form, lists the product members to include, and sets options per field where needed.
 */
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Definitions
{
    public class DefaultProductsIndexDefinition : IndexDefinition<Product>
    {
        public DefaultProductsIndexDefinition()
        {
            this.IdField(p => p.Guid.ToString());
            this.Field(p => p.Guid);
            // Id is read through the string indexer, typed int explicitly and flagged DontStore.
            this.Field(p => p["Id"], IndexOptions.DontStore, typeof(int));
            this.Field(p => p.ProductType);
            this.Field(p => p.ProductDefinition);
            this.Field(p => p.ParentProduct);
            this.Field(p => p.Sku);
            this.Field(p => p.VariantSku);
            this.Field(p => p.Name);
            this.Field(p => p.AllowOrdering);
            this.Field(p => p.Rating);
            this.Field(p => p.ThumbnailImageUrl);
            this.Field(p => p.PrimaryImageUrl);
            this.Field(p => p.Categories);
            this.Field(p => p.RelatedProducts);
            this.Field(p => p.Variants);
            this.Field(p => p.PriceGroups);
            // DisplayName and the two descriptions below are the only fields here marked FullText.
            this.Field(p => p.DisplayName, IndexOptions.FullText);
            this.Field(p => p.ShortDescription, IndexOptions.FullText);
            this.Field(p => p.LongDescription, IndexOptions.FullText);
            this.Field(p => p.UnitPrices);
            // VariantsProperties is passed DontStore alone, without an explicit type.
            this.Field(p => p.VariantsProperties, IndexOptions.DontStore);
            this.Field(p => p.Slug);
           
        }
    }
}
