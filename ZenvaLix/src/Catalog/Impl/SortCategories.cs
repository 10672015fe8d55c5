/*
 * Moves one category to a new sort position within a given list and shifts the categories between
 * its old and new positions by one, so the others keep their relative order. Sort throws
 * ValidationException if the category is not in the list, returns at once if the position is
 * unchanged, and otherwise picks the direction. Only SortOrder values on objects in the list
 * change; nothing is saved here.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Exceptions;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Security;

namespace ZenvaLix.Catalog.Impl
{
    public class SortCategories : ISortCategories
    {
        [Mandatory]
        public IPipeline<Category> SaveCategoryPipeline { get; set; }

        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public virtual void Sort(IList<Category> categories, Category categoryToSort, int sortOrder)
        {
            if (!categories.Contains(categoryToSort))
            {
                throw new ValidationException("Category " + categoryToSort.Name + " is not in the list being sorted.");
            }

            if (sortOrder == categoryToSort.SortOrder)
            {
                return;
            }

            if (sortOrder < categoryToSort.SortOrder)
            {
                SortCategoryToSmallerSortOrder(categories, categoryToSort, sortOrder);
            }
            else
            {
                SortCategoryToLargerSortOrder(categories, categoryToSort, sortOrder);
            }
        }


        /// <summary>
        /// E.g. with orders 1, 2, 3, 4, moving the category at 2 to 4 lowers those at 3 and 4 to 2
        /// and 3, then sets the moved one to 4.
        /// </summary>
        protected virtual void SortCategoryToLargerSortOrder(IList<Category> categories, Category categoryToSort, int sortOrder)
        {
            foreach (Category category in categories.Where(x => x.SortOrder > categoryToSort.SortOrder && x.SortOrder <= sortOrder).ToList())
            {
                category.SortOrder--;
            }

            categoryToSort.SortOrder = sortOrder;
        }

        /// <summary>
        /// E.g. moving the category at 4 to 2 raises those at 2 and 3 to 3 and 4, then sets the
        /// moved one to 2.
        /// </summary>
        protected virtual void SortCategoryToSmallerSortOrder(IList<Category> categories, Category categoryToSort, int sortOrder)
        {
            foreach (Category category in categories.Where(x => x.SortOrder >= sortOrder && x.SortOrder < categoryToSort.SortOrder).ToList())
            {
                category.SortOrder++;
            }

            categoryToSort.SortOrder = sortOrder;
        }
    }
}
