/*
 * Fluent NHibernate mapping for ProductDescription: its id, text and culture columns, ProductId as
 * a plain value, and a child collection.
 */
using FluentNHibernate.Mapping;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Spike {
    public sealed class ProductDescriptionMap : ClassMap<ProductDescription> {
        public ProductDescriptionMap() {
            Id(x => x.ProductDescriptionId);

            Map(x => x.CultureCode);
            Map(x => x.DisplayName);
            Map(x => x.ShortDescription);
            Map(x => x.LongDescription);

            Map(x => x.ProductId);

            // BatchSize(2000) lets NHibernate initialise these collections for up to 2000
            // descriptions per query.
            HasMany(x => x.ProductDescriptionProperties).BatchSize(2000);
        }
    }
}
