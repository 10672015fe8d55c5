/*
 * Fluent NHibernate mapping of Product: scalar columns, references to its definition and parent,
 * and lazy collections loaded in batches of up to 2000 owners.
 */
using FluentNHibernate.Mapping;
using System;
namespace ZenvaLix.EntitiesV2.Spike
{
	public sealed class ProductMap : ClassMap<Product>
	{
		public ProductMap()
		{
			Id(x => x.ProductId);
			// Read-only because the same column is written through the ParentProduct reference
			// below.
			Map(x => x.ParentProductId).Not.Insert().Not.Update();
			Map(x => x.Sku);
			Map(x => x.VariantSku).Nullable();
			Map(x => x.Name);
			Map(x => x.DisplayOnSite);
			Map(x => x.ThumbnailImageMediaId);
			Map(x => x.PrimaryImageMediaId);
			Map(x => x.Weight);
			Map(x => x.ProductDefinitionId);
			Map(x => x.AllowOrdering);
			Map(x => x.ModifiedBy);
			Map(x => x.ModifiedOn);
			Map(x => x.CreatedOn);

			References(x => x.ProductDefinition);

			HasMany(x => x.CategoryProductRelations).ForeignKeyConstraintName("ProductId").BatchSize(2000);
			HasMany(x => x.ProductDescriptions).BatchSize(2000);

			References(x => x.ParentProduct).Column("ParentProductId");
			// Inverse leaves the foreign key to each variant's ParentProduct. Cascade.All saves
			// and deletes variants together with their parent.
			HasMany(x => x.Variants).Cascade.All().Inverse().KeyColumn("ParentProductId").BatchSize(2000);

			HasMany(x => x.ProductProperties).BatchSize(2000);
			HasMany(x => x.PriceGroupPrices).BatchSize(2000);
		}
	}
}
