/*
 * Maps ProductRelationType, with a required name and audit columns, cached in the catalog region.
 * Its relations collection is inverse, and it deletes relations when the type is deleted or when
 * they are removed from it.
 */
namespace ZenvaLix.EntitiesV2.Maps
{

    public class ProductRelationTypeMap : BaseClassMap<ProductRelationType>
    {
        public ProductRelationTypeMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductRelationTypeId);

            Map(x => x.Name).Not.Nullable();
            Map(x => x.Description);
            Map(x => x.CreatedBy);
            Map(x => x.CreatedOn);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy);
            Map(x => x.Guid);

            HasMany(x => x.ProductRelations).Inverse().Cascade.AllDeleteOrphan();
        }
    }
}
