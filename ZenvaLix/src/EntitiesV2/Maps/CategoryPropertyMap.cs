/*
 * Maps per-category values of definition fields, cached in the catalog region; the culture code
 * may be null.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CategoryPropertyMap : BaseClassMap<CategoryProperty>
    {
        public CategoryPropertyMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.CategoryPropertyId);
            // A length of 4001 is past the 4000-character limit for bounded Unicode columns, so
            // NHibernate's SQL Server dialects generate an unbounded column.
            Map(x => x.Value).Length(4001);
            Map(x => x.CultureCode).Nullable();
            Map(x => x.Guid);
            References(x => x.Category);
            References(x => x.DefinitionField);
        }
    }
}
