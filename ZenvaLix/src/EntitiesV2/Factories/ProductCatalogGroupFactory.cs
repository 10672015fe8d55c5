/*
 * Creates a named ProductCatalogGroup with the first Currency and first EmailProfile. First()
 * throws if either set is empty.
 */
namespace ZenvaLix.EntitiesV2.Factories
{
    using System.Linq;

    public class ProductCatalogGroupFactory
    {
        public ProductCatalogGroup NewWithDefaults(string name)
        {
            return new ProductCatalogGroup
            {
                Name = name,
                Currency = Currency.All().First(),
                EmailProfile = EmailProfile.All().First()
            };
        }
    }
}
