using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Places categoryToSort at position sortOrder among the given categories.
    /// </summary>
    public interface ISortCategories
    {
        /// <summary>
        /// Sorts the category among the given categories.
        /// </summary>
        /// <param name="categories">The categories.</param>
        /// <param name="categoryToSort">The category to sort.</param>
        /// <param name="sortOrder">The sort order.</param>
        void Sort(IList<Category> categories, Category categoryToSort, int sortOrder);
    }
}
