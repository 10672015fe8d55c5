/*
 * Maps Product through the Fluent NHibernate mapping API, with read-write second-level caching in
 * the catalog foundation region. It declares required scalar columns, the definition and
 * parent-product references, and the owned child collections.
 */
namespace ZenvaLix.EntitiesV2.Maps
{

    public class ProductMap : BaseClassMap<Product>
    {
        public ProductMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductId);

            // Sku is required and limited to 30 characters.
            Map(x => x.Sku).Not.Nullable().Length(30);
            Map(x => x.VariantSku);
            Map(x => x.Name).Not.Nullable();
            Map(x => x.DisplayOnSite);
            // Generated.Never means NHibernate writes these media ids itself and does not re-read
            // them after an insert or update.
            Map(x => x.ThumbnailImageMediaId).Generated.Never();
            Map(x => x.PrimaryImageMediaId).Generated.Never();
            Map(x => x.Weight);
            Map(x => x.AllowOrdering);
            Map(x => x.ModifiedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.Rating).Nullable();
            Map(x => x.Guid);

            // Every product needs a definition, and saving the product also saves or updates that
            // definition.
            References(x=>x.ProductDefinition).Not.Nullable().Cascade.SaveUpdate();
            // ParentProductId links a variant to its parent product. The Variants collection below
            // uses the same column as its key.
            References(x=>x.ParentProduct).Column("ParentProductId");

            // These collections are inverse, so the child's own reference writes the foreign key.
            // AllDeleteOrphan deletes a child that is removed from its set. BatchSize lets
            // NHibernate load the collections of many products in one round trip.
            HasMany(x => x.CategoryProductRelations)
                .AsSet()
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .ForeignKeyConstraintName("ProductId")
                .BatchSize(2000)
                .Cache.ReadWrite();

            HasMany(x => x.ProductDescriptions)
                .AsSet()
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .BatchSize(2000)
                .Cache.ReadWrite();

            HasMany(x => x.ProductRelations)
                .AsSet()
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .BatchSize(2000)
                .Cache.ReadWrite();


            HasMany(x => x.Variants)
                .AsSet()
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .KeyColumn("ParentProductId")
                .BatchSize(2000)
                .Cache.ReadWrite();

            HasMany(x => x.ProductProperties)
                .AsSet().BatchSize(2000)
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .Cache.ReadWrite();

            HasMany(x => x.ProductPrices)
                .AsSet().BatchSize(2000)
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .Cache.ReadWrite();

            // Reviews load in smaller batches of 200.
            HasMany(x => x.ProductReviews)
                .AsSet()
                .Cascade.AllDeleteOrphan()
                .Inverse()
                .BatchSize(200)
                .Cache.ReadWrite();
                    
        }
    }
}
