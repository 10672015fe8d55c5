/*
 * A settable property bag that pairs the created Category with lists of related products, related
 * searchable categories and related included categories; this part of the partial class declares
 * no logic.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Represents the response from Catalog.Library's CreateCategory() API. 
    /// </summary>
    public partial class CreateCategoryResponse
    {
        public List<Product> RelatedProducts { get; set; }
        public List<Category> RelatedSearchableCategories { get; set; }
        public List<Category> RelatedIncludedCategories { get; set; }
        public Category CreatedCategory { get; set; }
    }
}
