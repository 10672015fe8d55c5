namespace ZenvaLix.Catalog
{
    using System;
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// Unit prices in the price groups of the current user.
    /// </summary>
    public interface IPriceService
    {
        ProductsUnitPriceQueryResult GetPricesByProductGuids(params Guid[] productGuids);
    }
}
