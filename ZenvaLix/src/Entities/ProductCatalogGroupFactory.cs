/*
 * Builds a product catalog group with the given name. It uses the first currency and first email
 * profile as defaults, and First throws if either list is empty.
 */
using System.Linq;
using ZenvaLix.Security;

namespace ZenvaLix.Entities
{
    public class ProductCatalogGroupFactory
    {
        public ProductCatalogGroup NewWithDefaults(string name)
        {
            var productCatalogGroup = new ProductCatalogGroup()
                {
                    Name = name,
                    CurrencyId = Currency.All().First().CurrencyId,
                    EmailProfileId = EmailProfile.All().First().EmailProfileId
                };

            return productCatalogGroup;
        }
    }
}
