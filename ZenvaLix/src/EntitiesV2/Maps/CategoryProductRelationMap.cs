/*
 * Maps the link between one product and one category, with a sort order; both ends are required
 * and neither cascades from here.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CategoryProductRelationMap : BaseClassMap<CategoryProductRelation>
    {
        public CategoryProductRelationMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.CategoryProductRelationId);
            Map(x => x.SortOrder);
            Map(x => x.Guid);
            References(x => x.Product).Not.Nullable();
            References(x => x.Category).Not.Nullable();
        }
    }
}
