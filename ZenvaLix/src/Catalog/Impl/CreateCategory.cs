/*
 * Creates a category inside a product catalog from a request and returns the values it was saved
 * with. The request is checked first: a name, a catalog that exists and that the user may create
 * products in, and no other non-deleted category with that name in the catalog. A soft-deleted
 * category with the same name in that catalog is brought back if one exists; otherwise the factory
 * builds a new one. The category is then put under the requested parent or at root and given a
 * sort order by the sorter. Only after all of that does the save pipeline run.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System;
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.EntitiesV2.Factories;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;

    public class CreateCategory : ICreateCategory
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public ISortCategories CategoriesSorter { get; set; }

        [Mandatory]
        public IRepository<Category> CategoriesRepository { get; set; }

        [Mandatory]
        public IRepository<ProductCatalog> ProductCatalogsRepository { get; set; }

        [Mandatory]
        public IPipeline<Category> SaveCategoryPipeline { get; set; }

        [Mandatory]
        public ICategoryFactory CategoryFactory { get; set; }

        [Mandatory]
        public IRepository<Definition> DefinitionRepository { get; set; }

        /// <summary>
        /// Any check that fails throws before the save pipeline runs, so nothing is persisted
        /// through it.
        /// </summary>
        public CreateCategoryResponse CreateNewCategory(CreateCategoryRequest category)
        {
            if(string.IsNullOrWhiteSpace(category.Name))
            {
                throw new ArgumentNullException("please provide a name for the category");
            }

            if(category.ProductCatalogId == Guid.Empty)
            {
                throw new ArgumentNullException("please provide a parent catalog for the category");
            }

            var productCatalog = ProductCatalogsRepository.SingleOrDefault(catalog => catalog.Guid == category.ProductCatalogId)
                                    ?? throw new NotFoundException("please provide a valid catalog id");

            if(!this.SecurityService.CanCreateProduct(productCatalog))
            {
                throw new UnauthorizedException("access denied");
            }

            // Only non-deleted categories count as duplicates here; a deleted one with this name
            // is reused by the next step instead of being rejected.
            if(productCatalog.Categories.Any(c => c.Name == category.Name && !c.Deleted))
            {
                throw new ValidationException($"A category with the name {category.Name} already exists within catalog");
            }

            // Reviving a deleted category with the same name and catalog keeps one row per name.
            // The factory is called only when no such row exists, and it receives no parent.
            var createNewCat = CategoriesRepository.SingleOrDefault(x => x.Name == category.Name && x.ProductCatalog.Guid == category.ProductCatalogId && x.Deleted) 
                                ?? CategoryFactory.NewWithDefaults(productCatalog, null, DefinitionRepository.Get(1), category.Name);

            // Guid.Empty in ParentCategoryId means the category goes at root level.
            if (category.ParentCategoryId != Guid.Empty)
            {
                var parentCategory = CategoriesRepository.SingleOrDefault(x => x.Guid == category.ParentCategoryId)
                                    ?? throw new NotFoundException("please provide a valid parent category id");

                // A parent from another catalog is rejected, so a category's parent always belongs
                // to the same catalog.
                if(parentCategory.ProductCatalog.Guid != productCatalog.Guid)
                {
                    throw new ValidationException($"The parent category {parentCategory.Guid} is not in the parent catalog {productCatalog.Guid}");
                }
                parentCategory.AddCategory(createNewCat);                
            }
            else
            {
                // A revived category may still hold its old parent, so it is detached explicitly
                // when it should be at root.
                createNewCat.ParentCategory = null;
            }
            // Both flags are reset for new and revived categories alike, so a revived category is
            // visible again.
            createNewCat.Deleted = false;
            createNewCat.DisplayOnSite = true;

            // Which sibling list the sorter gets depends on ParentCategory as the steps above left
            // it: the parent's children, or the catalog's categories.
            if (createNewCat.ParentCategory != null)
            {
                // ToList hands the sorter a new list of the sibling references, so the sorter can
                // work over it without iterating the entity collection directly.
                this.CategoriesSorter.Sort(createNewCat.ParentCategory.Categories.ToList(), createNewCat, category.SortOrder);
            }
            else
            {
                this.CategoriesSorter.Sort(createNewCat.ProductCatalog.Categories.ToList(), createNewCat, category.SortOrder);
            }

            SaveCategoryPipeline.Execute(createNewCat);

            // SortOrder is read back after sorting, so the response shows the order the sorter
            // assigned, not necessarily the requested value.
            return new CreateCategoryResponse
            {
                Guid = createNewCat.Guid,
                Name = createNewCat.Name,
                SortOrder = createNewCat.SortOrder,
            };
        }
    }
}
