/*
 * Maps a product definition together with its relations and its fields, both of which are owned
 * sets that are cached and deleted along with the definition.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductDefinitionMap : BaseClassMap<ProductDefinition>
    {
        public ProductDefinitionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductDefinitionId);

            Map(x => x.Name).Not.Nullable();
            Map(x => x.Deleted);
            Map(x => x.Description);
            Map(x => x.SortOrder);
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy);
            Map(x => x.Guid);

            // A batch size of 200 lets NHibernate load these sets for up to 200 uninitialised
            // definitions in one query, instead of one query per definition.
            HasMany(x => x.ProductDefinitionRelations)
                .AsSet()
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .BatchSize(200)
                .Cache.ReadWrite();
            HasMany(x => x.ProductDefinitionFields)
                .AsSet()
                .BatchSize(200)
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .Cache.ReadWrite();
        }
    }
}
