/*
 * Maps ProductReview through FluentNHibernate. Each foreign key is a read-only column beside its
 * References association, so only the association writes that key.
 */
using System;
using FluentNHibernate.Mapping;
using ZenvaLix.EntitiesV2.Maps;

namespace ZenvaLix.EntitiesV2
{
	public class ProductReviewMap : BaseClassMap<ProductReview>
	{
		public ProductReviewMap()
		{
			Id(x => x.ProductReviewId);
			Map(x => x.Rating);

			Map(x => x.CustomerId).ReadOnly().Nullable();
			References(x => x.Customer);

			Map(x => x.ProductCatalogGroupId).ReadOnly();
			References(x => x.ProductCatalogGroup);
			
			Map(x => x.CreatedOn);
			Map(x => x.ModifiedOn);
			Map(x => x.ModifiedBy).Nullable();

			Map(x => x.CultureCode).Nullable();

			Map(x => x.ReviewHeadline).Nullable();

			Map(x => x.ReviewText).Nullable();

			Map(x => x.ProductId).ReadOnly();
			References(x => x.Product);

			Map(x => x.Ip).Not.Nullable();

			Map(x => x.ProductReviewStatusId).ReadOnly();
			References(x => x.ProductReviewStatus);

			// Inverse leaves each comment to write the link, and Cascade.All saves and deletes
			// comments with their review.
			HasMany(x => x.Comments).Cascade.All().Inverse().BatchSize(200);


		}



	}
}
