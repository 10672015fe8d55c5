/*
 * Maps ProductTarget as a joined subclass in zenvaLix_ProductTarget, keyed by ProductTargetId,
 * holding a Skus string sized past 4000 characters.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class ProductTargetMap : SubclassMap<ProductTarget>
    {
        public ProductTargetMap()
        {
            Table("zenvaLix_ProductTarget");
            KeyColumn("ProductTargetId");
            Map(x => x.ProductTargetId).ReadOnly();
            Map(x => x.Skus).Length(4001);
            Map(x => x.Guid);
        }
    }
}
