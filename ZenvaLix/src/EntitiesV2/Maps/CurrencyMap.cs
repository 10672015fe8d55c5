/*
 * Maps currencies with a required ISO code, an exchange rate and a deleted flag, cached read-write
 * in the catalog region.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CurrencyMap : BaseClassMap<Currency>
    {
        public CurrencyMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.CurrencyId);
            Map(x => x.ISOCode).Not.Nullable();
            Map(x => x.ExchangeRate);
            Map(x => x.Deleted);
            Map(x => x.Guid);
        }
    }
}
