/*
 * Maps a product definition's name, description and deleted flag. Its field collections are
 * fetched in batches of 200.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class ProductDefinitionMap : ClassMap<ProductDefinition>
    {
        public ProductDefinitionMap()
        {
            Id(x => x.ProductDefinitionId);
            Map(x => x.Name);
            Map(x => x.Deleted);
            Map(x => x.Description);

            HasMany(x => x.ProductDefinitionFields).BatchSize(200);
        }
    }
}
