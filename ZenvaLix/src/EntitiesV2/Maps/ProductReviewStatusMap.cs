/*
 * Maps ProductReviewStatus, a named status with a required deleted flag, cached read-write in the
 * catalog region.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductReviewStatusMap : BaseClassMap<ProductReviewStatus>
    {
        public ProductReviewStatusMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);
            Id(x => x.ProductReviewStatusId);
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Deleted).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
