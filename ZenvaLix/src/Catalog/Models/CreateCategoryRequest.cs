/*
 * Request to create a named category in a catalog at a given sort order.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class CreateCategoryRequest
    {
        public string Name { get; set; }

        public int SortOrder { get; set; }

        /// <summary>
        /// Guid.Empty here means the category is created at root level.
        /// </summary>
        public Guid ParentCategoryId { get; set; }

        public Guid ProductCatalogId { get; set; }
    }
}
