namespace ZenvaLix.Catalog
{
    using System.Collections.Generic;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.Marketing.Models;

    /// <summary>
    /// Product lookups for promotion targets and order line discounts.
    /// </summary>
    public interface IOrderLineService
    {
        PaginateResult<ProductOrderLine> GetOrderLineOptions(GetOrderLineOptionsForTargetRequest request);

        IReadOnlyCollection<ProductOrderLine> GetSelectedOrderLineOptions(GetSelectedOrderLineOptionsForTargetRequest request);
    }
}
