/*
 * Maps one field of a product definition: flags for display, variants, language, editing, search
 * and facets, plus its per-culture descriptions and its required data type.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductDefinitionFieldMap : BaseClassMap<ProductDefinitionField>
    {
        public ProductDefinitionFieldMap()
        {
            Cache.ReadWrite();
            Cache.Region("CatalogFoundation");

            Id(x => x.ProductDefinitionFieldId);

            Map(x => x.Name).Not.Nullable();
            Map(x => x.DisplayOnSite);
            Map(x => x.IsVariantProperty);
            Map(x => x.Multilingual);
            Map(x => x.RenderInEditor);
            Map(x => x.Searchable);
            Map(x => x.Deleted);
            Map(x => x.SortOrder);
            Map(x => x.Facet);
            Map(x => x.Guid);

            // This set is inverse, so each description's own field reference sets the key. With
            // delete-orphan, a description taken out of this set is also deleted from the
            // database.
            HasMany(x => x.ProductDefinitionFieldDescriptions)
                .AsSet()
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .Cache.ReadWrite();

            
            References(x => x.DataType).Cascade.SaveUpdate().Not.Nullable();
            References(x => x.ProductDefinition).Not.Nullable().Cascade.SaveUpdate();
        }
    }
}
