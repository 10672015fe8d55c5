/*
 * Maps the ProductRelation entity with FluentNHibernate: an identifier, three key columns as plain
 * values, references to the product, related product and relation type, and a one-to-many
 * collection.
 */
using FluentNHibernate;
using FluentNHibernate.Mapping;
using NHibernate;
using ZenvaLix.Entities;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductRelationMap : ClassMap<ProductRelation>
    {
        public ProductRelationMap(){
            Id(x => x.ProductRelationId);
            Map(x => x.ProductId);
            Map(x => x.RelatedProductId);
            Map(x => x.ProductRelationTypeId);
            References(x => x.Product);
            References(x => x.RelatedProduct);
            References(x => x.ProductRelationType);
            HasMany(x => x.ProductRelationTypes);
        }
    }    
}
