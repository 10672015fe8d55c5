/*
 * Maps ProductReview, a customer's rated review of a product within a catalog group. It has a
 * status, is cached read-write in the catalog region and owns its comments.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductReviewMap : BaseClassMap<ProductReview>
    {
        public ProductReviewMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);
                        
            Id(x => x.ProductReviewId);
            Map(x => x.ReviewHeadline).Nullable();
            Map(x => x.ReviewText).Nullable();
            Map(x => x.Rating).Nullable(); 
            Map(x => x.CreatedOn);            
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy).Nullable();
            Map(x => x.CultureCode).Nullable();
            Map(x => x.Ip).Not.Nullable();
            Map(x => x.Guid);
                   
            References(x => x.Customer);
            References(x => x.ProductCatalogGroup);
            References(x => x.Product);
            References(x => x.ProductReviewStatus);

            // Inverse, so each comment's ProductReview reference writes the key. Cascade.All saves
            // and deletes comments with the review, but a comment only removed from the collection
            // is not deleted. BatchSize lets up to 200 reviews' comment collections load in one
            // query.
            HasMany(x => x.Comments)
              .Cascade.All()
              .Inverse()
              .BatchSize(200).Cache.ReadWrite();
        }
    }
}
