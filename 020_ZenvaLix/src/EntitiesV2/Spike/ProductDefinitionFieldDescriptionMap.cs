using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public class ProductDefinitionFieldDescriptionMap : ClassMap<ProductDefinitionFieldDescription>
    {
        public ProductDefinitionFieldDescriptionMap()
        {
            Id(x => x.ProductDefinitionFieldDescriptionId);
            Map(x => x.ProductDefinitionFieldId);
            Map(x => x.CultureCode);
            Map(x => x.DisplayName);
            // One description maps to many field definitions, keyed by the default foreign key
            // convention.
            HasMany(x => x.ProductDefinitionFields);
        }
    }
}
