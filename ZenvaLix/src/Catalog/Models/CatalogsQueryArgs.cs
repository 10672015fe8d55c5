/*
 * Carries the inputs for a catalog query: culture, catalog group, an optional marker, and paging
 * by start index and limit.
 */
namespace ZenvaLix.Catalog.Models
{
    using Infrastructure;
    using System;

    public class CatalogsQueryArgs
    {
        public string CultureCode { get; set; }
        public int ProductCatalogGroupId { get; set; }
        public Guid? Marker { get; set; }
        public int Limit { get; set; }
        public int StartIndex { get; set; }
    }
}
