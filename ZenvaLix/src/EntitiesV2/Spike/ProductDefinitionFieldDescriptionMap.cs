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
            // The field definitions are matched on the field id held by this description.
            HasMany(x => x.ProductDefinitionFields)
                .KeyColumn("ProductDefinitionFieldId")
                .PropertyRef("ProductDefinitionFieldId");
        }
    }
}
