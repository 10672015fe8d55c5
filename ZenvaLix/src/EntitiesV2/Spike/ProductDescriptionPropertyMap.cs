/*
 * Maps ProductDescriptionProperty for NHibernate with an identifier, three plain columns and a
 * many-to-one link.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductDescriptionPropertyMap : ClassMap<ProductDescriptionProperty>
    {
        public ProductDescriptionPropertyMap()
        {
            Id(x => x.ProductDescriptionPropertyId);

            Map(x => x.Value);
            Map(x => x.ProductDescriptionId);
            Map(x => x.ProductDefinitionFieldId);
            // Mapped alongside the plain ProductDefinitionFieldId column above.
            References(x => x.ProductDefinitionField);
        }
    }
}
