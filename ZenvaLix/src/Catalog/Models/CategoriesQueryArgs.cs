/*
 * Input for a paged category query within one catalog, optionally under a parent category, with a
 * culture code.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class CategoriesQueryArgs
    {
        public string CultureCode { get; set; }

        public int? ParentCategoryId { get; set; }

        public int ProductCatalogId { get; set; }

        public Guid? Marker { get; set; }

        public int Limit { get; set; }

        public int StartIndex { get; set; }
    }
}
