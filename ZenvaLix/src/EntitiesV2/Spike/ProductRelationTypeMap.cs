/*
 * Maps ProductRelationType for NHibernate with three plain columns and a one-to-many
 * ProductRelations collection.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductRelationTypeMap : ClassMap<ProductRelationType>
    {
        public ProductRelationTypeMap()
        {
            Id(x => x.ProductRelationTypeId);

            Map(x => x.Name);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedBy);

            HasMany(x => x.ProductRelations);
        }
    }
}
