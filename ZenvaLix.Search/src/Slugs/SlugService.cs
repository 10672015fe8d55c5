/*
 * Builds URL slugs for products, categories and catalogs with Slugify. Each method uses
 * DisplayName and falls back to Name when DisplayName is null or empty.
 */
using Slugify;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Slugs
{
    /// <inheritdoc />
    public class SlugService : ISlugService
    {
        /// <summary>
        /// The helper replaces æ, ø and å with ae, oe and aa before slugifying, so those letters
        /// keep a readable ASCII form. One configured instance serves every call.
        /// </summary>
        SlugHelper _helper = new SlugHelper(new SlugHelperConfiguration() { StringReplacements = { {"æ", "ae"}, {"ø", "oe"}, {"å", "aa"} } });

        /// <inheritdoc />
        public virtual string GenerateSlug(Product product)
        {
            var nameToSlugify = !string.IsNullOrEmpty(product.DisplayName) ? product.DisplayName : product.Name;
            return _helper.GenerateSlug(nameToSlugify);
        }

        /// <inheritdoc />
        public virtual string GenerateSlug(Category category)
        {
            var nameToSlugify = !string.IsNullOrEmpty(category.DisplayName) ? category.DisplayName : category.Name;
            return _helper.GenerateSlug(nameToSlugify);
        }

        /// <inheritdoc />
        public virtual string GenerateSlug(ProductCatalog catalog)
        {
            var nameToSlugify = !string.IsNullOrEmpty(catalog.DisplayName) ? catalog.DisplayName : catalog.Name;
            return _helper.GenerateSlug(nameToSlugify);
        }
    }
}
