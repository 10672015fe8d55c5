/*
 * Moves an existing, non-deleted category to another catalog, another parent or root level, and
 * returns the moved category. The category, the target catalog and the user's access to it are
 * checked first. A catalog change gives the whole subtree the new catalog. A parent change
 * attaches the category to that parent and sorts it among that parent's children, and the method
 * returns there. Otherwise, a category sent to root is detached from its parent and sorted among
 * the root categories. The virtual helpers decide which of these cases applies and can be
 * overridden.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Security;

    public class MoveCategory : IMoveCategory
    {
        [Mandatory] 
        public IRepository<Category> CategoryRepository { get; set; }

        [Mandatory]
        public IRepository<ProductCatalog> ProductCatalogRepository { get; set; }

        [Mandatory]
        public ZenvaLix.Security.ISecurityService SecurityService { get; set; }

        [Mandatory]
        public ISortCategories SortCategories { get; set; }

        public virtual Category Move(MoveCategoryArgs args)
        {
            // The predicate matches only a non-deleted category, so a soft-deleted one is reported
            // as not found.
            Category categoryToMove = CategoryRepository
                .Select(x => x.Guid == args.CategoryGuid && !x.Deleted).FirstOrDefault();
            if (categoryToMove == null)
            {
                throw new NotFoundException($"Category with GUID {args.CategoryGuid} not found");
            }


            ProductCatalog targetProductCatalog = ProductCatalogRepository
                .Select(x => x.Guid == args.ProductCatalogGuid).FirstOrDefault();

            if (targetProductCatalog == null)
            {
                throw new NotFoundException($"Catalog with GUID {args.ProductCatalogGuid} not found.");
            }

            if (!this.SecurityService.UserCanAccess(targetProductCatalog))
            {
                throw new UnauthorizedException($"Current user does not have permissions to product catalog with guid {targetProductCatalog}");
            }
            
            // This is a deferred LINQ query. It is evaluated again at each use, so the ToList
            // further down sees categories added or detached after this line.
            var rootCategories = targetProductCatalog.Categories
                                .Where(x => x.ParentCategory == null).OrderBy(x => x.SortOrder);

            var lastRootCategory = rootCategories.LastOrDefault();
            // Appends after the highest root sort order. For example, roots with orders 0, 1 and 4
            // give 5; a catalog with no roots gives 0.
            var nextRootSortOrder = lastRootCategory != null
                ? lastRootCategory.SortOrder + 1
                : 0;

            // A catalog change puts the category at the end of the target's roots and updates the
            // catalog of every descendant. The parent checks below still decide where it ends up.
            if (this.IsMovedToDifferentCatalog(args, categoryToMove))
            {
                categoryToMove.SortOrder = nextRootSortOrder;
                targetProductCatalog.AddCategory(categoryToMove);
                this.MoveSubtreeToCatalog(categoryToMove, targetProductCatalog);
            }

            // When a new parent is named, this branch returns early, so the root handling below
            // never runs for it.
            if (this.IsMovedToDifferentCategory(args, categoryToMove))
            {
                var parent = this.MoveToDifferentCategory(args.ParentCategoryGuid, targetProductCatalog, categoryToMove);

                var lastChildCategory = parent.Categories.LastOrDefault();
                // This overwrites the child count set in MoveToDifferentCategory with one more
                // than the last child's sort order, before the sorter applies the requested
                // position.
                categoryToMove.SortOrder = lastChildCategory != null ? lastChildCategory.SortOrder + 1 : 0;
                this.SortCategories.Sort(parent.Categories.ToList(), categoryToMove, args.SortOrder);
                return categoryToMove;
                
            }

            // Only a category that currently has a parent is detached; one that is already at root
            // keeps its sort order until the sorter runs.
            if (this.IsMovedAsRootCategory(args) && categoryToMove.ParentCategory != null)
            {
                categoryToMove.SortOrder = nextRootSortOrder;
                categoryToMove.ParentCategory.RemoveCategory(categoryToMove);
            }
            
            // Only root categories are sorted here. A request naming the category's current parent
            // reaches this point with a parent set, so the sorter is not called for it.
            if (categoryToMove.ParentCategory == null)
            {
                this.SortCategories.Sort(rootCategories.ToList(), categoryToMove, args.SortOrder);
            }

            return categoryToMove;
        }

        /// <summary>
        /// Looks up the target parent, requires it to be in the target catalog (compared with !=),
        /// and adds the category to it. The sort order it sets is the parent's child count
        /// beforehand; for example, three children give 3.
        /// </summary>
        protected virtual Category MoveToDifferentCategory(
            System.Guid? parentCategoryGuid,
            ProductCatalog targetProductCatalog,
            Category categoryToMove)
        {
            Category parentCategoryTo = CategoryRepository
                .Select(x => x.Guid == parentCategoryGuid).FirstOrDefault();

            if (parentCategoryTo == null)
            {
                throw new NotFoundException($"Category with GUID {parentCategoryGuid} not found.");
            }

            if (parentCategoryTo.ProductCatalog != targetProductCatalog)
            {
                throw new ValidationException($"Target category with GUID: {parentCategoryTo.Guid} is not in the target catalog {targetProductCatalog.Guid}.");
            }

            categoryToMove.SortOrder = parentCategoryTo.Categories.Count;

            parentCategoryTo.AddCategory(categoryToMove);
            return parentCategoryTo;
        }

        /// <summary>
        /// True when a parent GUID is given and the category is either at root or under a different
        /// parent.
        /// </summary>
        protected virtual bool IsMovedToDifferentCategory(MoveCategoryArgs request, Category categoryToPatch)
        {
            return request.ParentCategoryGuid != null &&
                   (categoryToPatch.ParentCategory == null ||
                   request.ParentCategoryGuid != categoryToPatch.ParentCategory.Guid);
        }

        /// <summary>
        /// Compares GUIDs, so a request naming the category's current catalog counts as no catalog
        /// change.
        /// </summary>
        protected virtual bool IsMovedToDifferentCatalog(MoveCategoryArgs request, Category categoryToPatch)
        {
            return request.ProductCatalogGuid != categoryToPatch.ProductCatalog.Guid;
        }

        /// <summary>
        /// A null parent GUID means the request asks for root level.
        /// </summary>
        protected virtual bool IsMovedAsRootCategory(MoveCategoryArgs request)
        {
            return request.ParentCategoryGuid == null;
        }

        /// <summary>
        /// Recurses depth-first through all descendants and sets each one's catalog to the target,
        /// so no child keeps the old catalog.
        /// </summary>
        protected void MoveSubtreeToCatalog(Category category, ProductCatalog catalog)
        {
            category.ProductCatalog = catalog;
            foreach (var child in category.Categories)
            {
                MoveSubtreeToCatalog(child, catalog);
            }
        }
    }
}
