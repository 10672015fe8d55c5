/*
 * Maps one field of a product definition: its name and data type, its flags for site display,
 * variants, languages, editor rendering and search, its descriptions, and a reference to its data
 * type entity.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductDefinitionFieldMap : ClassMap<ProductDefinitionField>
    {
        public ProductDefinitionFieldMap()
        {
            Id(x => x.ProductDefinitionFieldId);
            Map(x => x.Name);
            Map(x => x.DataTypeId);
            Map(x => x.DisplayOnSite);
            Map(x => x.IsVariantProperty);
            Map(x => x.Multilingual);
            Map(x => x.ProductDefinitionId);
            Map(x => x.RenderInEditor);
            Map(x => x.Searchable);
            Map(x => x.Deleted);

            HasMany(x => x.ProductDefinitionFieldDescriptions);

            References(x => x.DataType);
        }
    }
}
