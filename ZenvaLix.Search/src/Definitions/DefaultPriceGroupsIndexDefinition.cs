/*
 * Sets up how price groups are indexed. The Guid string is the document key, and each listed
 * property becomes a field.
 */
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Definitions
{
    public class DefaultPriceGroupsIndexDefinition : IndexDefinition<PriceGroup>
    {
        public DefaultPriceGroupsIndexDefinition()
        {
            // Price groups are keyed by their Guid, like categories.
            this.IdField(pg => pg.Guid.ToString());
            this.Field(pg => pg.Guid);
            // The "Id" indexer entry is indexed as an int but not stored.
            this.Field(p => p["Id"], IndexOptions.DontStore, typeof(int));
            this.Field(pg => pg.CurrencyISOCode);
            this.Field(pg => pg.ExchangeRate);
            this.Field(pg => pg.Name);
            this.Field(pg => pg.TaxRate);
        }
    }
}
