/*
 * Tells MoveCategory which category to move, where to put it, and at which position.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class MoveCategoryArgs
    {
        public Guid CategoryGuid { get; set; }

        public int SortOrder { get; set; }

        /// <summary>
        /// Null moves the category to root level; a value names the new parent category.
        /// </summary>
        public Guid? ParentCategoryGuid { get; set; }

        public Guid ProductCatalogGuid { get; set; }
    }
}
