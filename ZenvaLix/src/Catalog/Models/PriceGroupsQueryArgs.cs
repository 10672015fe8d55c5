/*
 * Names the catalog whose price groups are requested.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class PriceGroupsQueryArgs
    {
        public Guid ProductCatalogGuid { get; set; }
    }
}
