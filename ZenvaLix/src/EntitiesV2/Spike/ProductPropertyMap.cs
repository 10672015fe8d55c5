/*
 * Maps ProductProperty for NHibernate: its id, product id, field id and value as columns, with the
 * referenced field definition fetched by a join in the same query.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductPropertyMap : ClassMap<ProductProperty>
    {
        public ProductPropertyMap()
        {
            this.Id(x => x.ProductPropertyId);
            this.Map(x => x.ProductId);
            this.Map(x => x.ProductDefinitionFieldId);
            this.References(x => x.ProductDefinitionField).Fetch.Join();
            this.Map(x => x.Value);
        }
    }
}
