/*
 * Describes how a product catalog is indexed: the constructor keys documents by the Guid's string
 * form and adds each catalog member as a field.
 */
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Definitions
{
    public class DefaultProductCatalogsIndexDefinition : IndexDefinition<ProductCatalog>
    {
        public DefaultProductCatalogsIndexDefinition()
        {
            this.IdField(p => p.Guid.ToString());
            this.Field(p => p.Guid);
            // Id comes through the string indexer, so its int type is stated and the DontStore
            // flag is set.
            this.Field(p => p["Id"], IndexOptions.DontStore, typeof(int));
            this.Field(p => p.ProductCatalogGroup);
            this.Field(p => p.Definition);
            this.Field(p => p.DefaultPriceGroup);
            this.Field(p => p.Name);
            this.Field(p => p.ShowPricesIncludingTax);
            this.Field(p => p.SortOrder);
            this.Field(p => p.Categories);
            this.Field(p => p.PriceGroups);
            this.Field(p => p.DisplayName);
            this.Field(p => p.Slug);
        }
    }
}
