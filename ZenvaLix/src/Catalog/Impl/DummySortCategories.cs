/*
 * Sets the category to the requested sort order without touching or renumbering any sibling.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System.Collections.Generic;

    using ZenvaLix.EntitiesV2;

    public class DummySortCategories : ISortCategories
    {
        public void Sort(IList<Category> categories, Category category, int targetSortOrder)
        {
            category.SortOrder = targetSortOrder;
        }
    }
}
