/*
 * Maps ProductRelation, which links a product to a related product under a relation type. All
 * three references are required, and the related product goes in RelatedProductId.
 */
namespace ZenvaLix.EntitiesV2.Maps
{

    public class ProductRelationMap : BaseClassMap<ProductRelation>
    {
        public ProductRelationMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductRelationId);

            Map(x => x.Guid);

            References(x => x.Product).Not.Nullable();
            References(x => x.RelatedProduct).Column("RelatedProductId").Not.Nullable();
            References(x=>x.ProductRelationType).Not.Nullable();

        }
    }
}
