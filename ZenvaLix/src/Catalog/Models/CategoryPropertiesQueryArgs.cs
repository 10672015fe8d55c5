/*
 * Names the category and culture a properties lookup is for.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class CategoryPropertiesQueryArgs
    {
        public Guid CategoryGuid { get; set; }

        public string CultureCode { get; set; }
    }
}
