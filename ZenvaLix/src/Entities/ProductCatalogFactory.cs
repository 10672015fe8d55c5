/*
 * Builds a product catalog with the given name, tied to the given group and to the first price
 * group that is found. No save call is made here.
 */
using System.Linq;
using ZenvaLix.Security;

namespace ZenvaLix.Entities
{
    public class ProductCatalogFactory
    {
        public ProductCatalog NewWithDefaults(ProductCatalogGroup productCatalogGroup, string name)
        {
            // The group must not be null, since its id is read while the object is being built.
            var productCatalog = new ProductCatalog()
                               {
                                   Name = name,
                                   PriceGroupId = PriceGroup.All().FirstOrDefault().PriceGroupId,
                                   ProductCatalogGroupId = productCatalogGroup.ProductCatalogGroupId
                               };

            return productCatalog;
        }
    }
}
