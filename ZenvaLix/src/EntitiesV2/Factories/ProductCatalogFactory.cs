/*
 * Creates a ProductCatalog inside a catalog group. NewWithDefaults sets the name and a sort order
 * after the group's non-deleted catalogs, then calls AddDefaults. AddDefaults supplies a price
 * group, adds the catalog to the group and adds any missing per-language descriptions.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2.Factories
{   
    using System.Linq;

    public class ProductCatalogFactory
    {
        public ProductCatalog NewWithDefaults(ProductCatalogGroup productCatalogGroup, string name)
        {
            var productCatalog = new ProductCatalog{ Name = name };

            SetSortOrder(productCatalog, productCatalogGroup);

            AddDefaults(productCatalog, productCatalogGroup);

            return productCatalog;
        }

        /// <summary>
        /// Deleted catalogs are ignored. For example, live catalogs at sort orders 1 and 4 give
        /// this one 5; a group with none gives 0.
        /// </summary>
        protected virtual void SetSortOrder(ProductCatalog productCatalog, ProductCatalogGroup productCatalogGroup)
        {
            if (productCatalogGroup.ProductCatalogs.Any(x => !x.Deleted))
            {
                var sortOrder = productCatalogGroup.ProductCatalogs.Where(x => !x.Deleted).Select(x => x.SortOrder).Max();

                productCatalog.SortOrder = sortOrder + 1;
            }
            else productCatalog.SortOrder = 0;
        }

        /// <summary>
        /// Each step only fills what is missing, so calling this on an existing catalog does not
        /// replace its price group, does not add it to the group twice and does not duplicate
        /// descriptions.
        /// </summary>
        public void AddDefaults(ProductCatalog productCatalog, ProductCatalogGroup productCatalogGroup)
        {
            if (productCatalog.PriceGroup == null)
            {
                var firstPriceGroup = PriceGroup.All().FirstOrDefault();
                if (firstPriceGroup == null)
                {
                    // With no price groups at all, a catalog cannot get one, so this throws
                    // instead of leaving PriceGroup null.
                    throw new System.NullReferenceException("No pricegroups were found. Ensure at least one pricegroup exists.");
                }
                productCatalog.PriceGroup = firstPriceGroup;
            }

            if (!productCatalogGroup.ProductCatalogs.Contains(productCatalog))
                productCatalogGroup.AddProductCatalog(productCatalog);

            // Adds only cultures that have no description yet. For example, with languages en-US
            // and da-DK and an existing en-US description, only da-DK is added, displayed under
            // the catalog name.
            foreach (var language in ObjectFactory.Instance.Resolve<Infrastructure.Globalization.ILanguageService>().GetAllLanguages()
                                                          .Where(x => !productCatalog.ProductCatalogDescriptions.Any(y => y.CultureCode.Equals(x.CultureCode))))
            {
                productCatalog.AddDescription(new ProductCatalogDescription
                    {
                        DisplayName = productCatalog.Name,
                        CultureCode = language.CultureCode
                    });
            }
        }
    }
}
