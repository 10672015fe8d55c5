namespace ZenvaLix.Orders.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A page of orders. FilteredTotalCount counts the orders matching the filters (passed as
    /// limit); TotalCount counts every order of the store.
    /// </summary>
    public class GetAllOrdersResponse
    {
        public GetAllOrdersResponse(IReadOnlyCollection<Order> orders, int limit, int totalResultCount)
        {
            Orders = orders;
            FilteredTotalCount = limit;
            TotalCount = totalResultCount;
        }

        public IReadOnlyCollection<Order> Orders { get; }

        public int FilteredTotalCount { get; }

        public int TotalCount { get; }
    }
}
