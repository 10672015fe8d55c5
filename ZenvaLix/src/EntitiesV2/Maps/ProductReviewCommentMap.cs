/*
 * Maps ProductReviewComment, a customer's comment on a ProductReview. It carries helpful and
 * unhelpful counts, the poster's IP and a review status, and is cached read-write in the catalog
 * region.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductReviewCommentMap : BaseClassMap<ProductReviewComment>
    {
        public ProductReviewCommentMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);
            Id(x => x.ProductReviewCommentId);

            // ProductReviewMap's Comments collection is inverse, so this reference is what writes
            // the comment's review key.
            References(x => x.ProductReview);
            References(x => x.Customer);
                        
            Map(x => x.CreatedOn);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy).Nullable();
            Map(x => x.CultureCode).Nullable();
            Map(x => x.Comment).Nullable();
            Map(x => x.Helpful).Not.Nullable();
            Map(x => x.Unhelpful).Not.Nullable();
            Map(x => x.Ip).Not.Nullable();
            Map(x => x.Guid);
            References(x => x.ProductReviewStatus);
        }
    }
}
