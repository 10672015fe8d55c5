/*
 * Builds a readable relative URL for a catalog, optionally narrowed to a category and/or a
 * product. The public overloads check their arguments and call GetUrlInternal, which collects
 * localized display names for the catalog, for each category from the root down, and for the
 * product, then appends id segments. Every segment is lowercased, passed through a character
 * replacement table, has repeated hyphens collapsed, and is URL-encoded; empty segments are
 * dropped. Display names come from the current culture first, then the default culture, then the
 * entity's Name.
 */
namespace ZenvaLix.Catalog
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Globalization;

    public class UrlService : IUrlService
    {
        /// <summary>
        /// Supplies the current and default culture used to pick display names; it is read on each
        /// description lookup.
        /// </summary>
        public virtual ILocalizationContext LocalizationContext { get; set; }

        public UrlService(ILocalizationContext localizationContext)
        {
            LocalizationContext = localizationContext;
        }

        public virtual string GetUrl(ProductCatalog catalog)
        {
            Guard
                .Against
                .NullArgument(catalog);

            return GetUrlInternal(catalog, null, null);
        }

        public virtual string GetUrl(ProductCatalog catalog, Product product)
        {
            Guard
                .Against
                .NullArgument(catalog);
            Guard
                .Against
                .NullArgument(product);

            return GetUrlInternal(catalog, null, product);
        }

        public virtual string GetUrl(ProductCatalog catalog, Category category)
        {
            Guard
                .Against
                .NullArgument(catalog);
            Guard
                .Against
                .NullArgument(category);

            return GetUrlInternal(catalog, category, null);
        }

        public virtual string GetUrl(ProductCatalog catalog, Category category, Product product)
        {
            Guard
                .Against
                .NullArgument(catalog);
            Guard
                .Against
                .NullArgument(category);
            Guard
                .Against
                .NullArgument(product);

            return GetUrlInternal(catalog, category, product);
        }

        /// <summary>
        /// Example: catalog Shop (id 3), category Chairs (id 7) under Furniture, and variant
        /// product Oak Chair (id 12) give /shop/furniture/chairs/oak-chair/c-3/c-7/p-12#12. Only
        /// the given category's id is added, not its parents' ids, and catalog and category ids
        /// share the c- prefix.
        /// </summary>
        protected virtual string GetUrlInternal(ProductCatalog catalog, Category category, Product product)
        {
            var urlParts = new List<string>() { GetCatalogDescription(catalog) };

            // The enumerator yields the category first and then its ancestors, so Reverse puts the
            // root category first; a null category yields nothing.
            urlParts.AddRange(GetParentCategoryEnumerator(category).Reverse().Select(cat => GetCategoryDescription(cat)));

            urlParts.Add(GetProductDescription(product));

            urlParts.Add(catalog != null ? string.Format("c-{0}", catalog.ProductCatalogId) : string.Empty);
            urlParts.Add(category != null ? string.Format("c-{0}", category.CategoryId) : string.Empty);
            urlParts.Add(product != null ? string.Format("p-{0}", product.ProductId) : string.Empty);

            // Parts are filtered both before and after encoding, since cleaning can strip a part
            // such as "&" down to nothing.
            var urlFragments =
                urlParts.Where(p => !string.IsNullOrEmpty(p))
                    .Select(p => UrlEncode(p))
                    .Where(p => !string.IsNullOrEmpty(p));

            var url = "/" + string.Join("/", urlFragments);

            // Variants also get a fragment holding their own id, which browsers do not send to the
            // server.
            if (product != null && product.IsVariant)
                url += "#" + product.ProductId;

            return url;
        }

        protected virtual string UrlEncode(string urlPart)
        {
            if (string.IsNullOrEmpty(urlPart))
                return string.Empty;

            urlPart = CleanUrlPart(urlPart);

            return HttpUtility.UrlEncode(urlPart);
        }

        protected virtual string CleanUrlPart(string urlPart)
        {
            // ToLower uses the current culture's casing rules.
            var sb = new StringBuilder(urlPart.ToLower());

            foreach (var replacement in GetReplacements())
            {
                sb.Replace(replacement.Key, replacement.Value);
            }

            urlPart = sb.ToString();

            // Trailing dots are trimmed, so "inc." becomes "inc".
            if (urlPart.EndsWith("."))
                urlPart = urlPart.TrimEnd('.');

            // Spaces become hyphens, so "a - b" first turns into "a---b"; this step collapses any
            // run of two or more hyphens to one, giving "a-b".
            return Regex.Replace(urlPart, @"\-{2,}", "-");
        }

        /// <summary>
        /// A fresh dictionary is built on each call, and overriding this method changes the
        /// mapping. Some letters are transliterated to two ASCII letters, spaces become hyphens,
        /// and reserved and symbol characters are removed; unlisted characters are left for
        /// HttpUtility.UrlEncode to percent-encode.
        /// </summary>
        protected virtual IDictionary<string, string> GetReplacements()
        {
            var replacements = new Dictionary<string, string>
            {
                { "ø", "oe" },
                { "æ", "ae" },
                { "å", "aa" },
                { "ö", "oe" },
                { "ä", "ae" },
                { "ü", "ue" },
                { "ß", "ss" },
                { " ", "-" },
                { "\"", "" },
                { "&", "" },
                { "?", "" },
                { "%", "" },
                { ":", "" },
                { "<", "" },
                { ">", "" },
                { "/", "" },
                { "+", "" },
                { "*", "" },
                { "{", "" },
                { "}", "" },
                { "#", "" },
                { "\\", "" },
                { "¢", "" },
                { "£", "" },
                { "¥", "" },
                { "€", "" },
                { "§", "" },
                { "©", "" },
                { "®", "" },
                { "™", "" }
            };
            return replacements;
        }

        protected virtual string GetCategoryDescription(Category category)
        {
            if (category == null)
                return string.Empty;

            // SingleOrDefault throws InvalidOperationException if two descriptions share the
            // culture and both have a display name; descriptions with an empty display name are
            // ignored at each step.
            var description = category.CategoryDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.CurrentCultureCode && !string.IsNullOrEmpty(x.DisplayName));
            if (description == null)
            {
                description = category.CategoryDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.DefaultCulture.ToString() && !string.IsNullOrEmpty(x.DisplayName));
                if (description == null)
                {
                    description = new CategoryDescription();
                    description.DisplayName = category.Name;
                }
            }

            return description.DisplayName;
        }

        protected virtual string GetCatalogDescription(ProductCatalog catalog)
        {
            if (catalog == null)
                return string.Empty;

            // Uses the same fallback order as GetCategoryDescription: current culture, then
            // default culture, then Name.
            var description = catalog.ProductCatalogDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.CurrentCultureCode && !string.IsNullOrEmpty(x.DisplayName));
            if (description == null)
            {
                description = catalog.ProductCatalogDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.DefaultCulture.ToString() && !string.IsNullOrEmpty(x.DisplayName));
                if (description == null)
                {
                    description = new ProductCatalogDescription();
                    description.DisplayName = catalog.Name;
                }
            }

            return description.DisplayName;
        }

        protected virtual string GetProductDescription(Product product)
        {
            if (product == null)
                return string.Empty;

            // Uses the same fallback order as GetCategoryDescription: current culture, then
            // default culture, then Name.
            var description = product.ProductDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.CurrentCultureCode && !string.IsNullOrEmpty(x.DisplayName));
            if (description == null)
            {
                description = product.ProductDescriptions.SingleOrDefault(x => x.CultureCode == LocalizationContext.DefaultCulture.ToString() && !string.IsNullOrEmpty(x.DisplayName));
                if (description == null)
                {
                    description = new ProductDescription();
                    description.DisplayName = product.Name;
                }
            }

            return description.DisplayName;
        }

        /// <summary>
        /// Lazily walks ParentCategory links upward from the given category, yielding the category
        /// itself first.
        /// </summary>
        protected virtual IEnumerable<Category> GetParentCategoryEnumerator(Category category)
        {
            var currentCategory = category;
            while (currentCategory != null)
            {
                yield return currentCategory;
                currentCategory = currentCategory.ParentCategory;
            }
        }
    }
}
