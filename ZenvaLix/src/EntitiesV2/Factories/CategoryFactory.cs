/*
 * Builds new Category entities and attaches them to a product catalog. Each gets one description
 * per language from LanguageService and a sort order after its non-deleted siblings. The three
 * shorter overloads pass null for the missing parent or definition and delegate to the
 * four-argument overload, which does all the work. LanguageService must be set before any overload
 * is called, because the description loop reads it.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.EntitiesV2.Factories
{
    using System.Linq;

    public class CategoryFactory : ICategoryFactory
    {
        [Mandatory]
        public ILanguageService LanguageService { get; set; }

        public Category NewWithDefaults(ProductCatalog catalog, string name)
        {
            // The cast picks the Definition overload, since a bare null would be ambiguous between
            // the two three-argument overloads.
            return NewWithDefaults(catalog, (Definition)null, name);
        }

        public Category NewWithDefaults(ProductCatalog catalog, Definition definition, string name)
        {
            return NewWithDefaults(catalog, null, definition, name);
        }

        public Category NewWithDefaults(ProductCatalog productCatalog, Category parentCategory, string name)
        {
            return NewWithDefaults(productCatalog, parentCategory, null, name);
        }

        public Category NewWithDefaults(ProductCatalog productCatalog, Category parentCategory, Definition definition, string name)
        {
            var newCategory = new Category
            {
                Name = name,
                ParentCategory = parentCategory,
                Definition = definition,
                DisplayOnSite = true
            };
            productCatalog.AddCategory(newCategory);
            // Every language gets a description whose display name starts out equal to the
            // category name.
            foreach (var language in LanguageService.GetAllLanguages())
            {
                newCategory.AddCategoryDescription(new CategoryDescription
                {
                    DisplayName = name,
                    CultureCode = language.CultureCode
                });
            }
            SetSortOrder(productCatalog, parentCategory, newCategory);
            return newCategory;
        }

        /// <summary>
        /// Only non-deleted siblings count: under the parent when there is one, else in the
        /// catalog's Categories. For example, sort orders 0, 2 and 5 give 6, and no live siblings
        /// give 0.
        /// </summary>
        protected virtual void SetSortOrder(ProductCatalog productCatalog, Category parentCategory, Category category)
        {
            var sortOrder = 0;
            if (parentCategory != null)
            {
                if (parentCategory.Categories.Any(x => !x.Deleted))
                    sortOrder = parentCategory.Categories.Where(x => !x.Deleted).Select(x => x.SortOrder).Max() + 1;
            }
            else
            {
                if (productCatalog.Categories.Any(x => !x.Deleted))
                    sortOrder = productCatalog.Categories.Where(x => !x.Deleted).Select(x => x.SortOrder).Max() + 1;
            }
            category.SortOrder = sortOrder;
        }
    }
}
