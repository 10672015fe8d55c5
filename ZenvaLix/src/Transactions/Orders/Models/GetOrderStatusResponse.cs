namespace ZenvaLix.Transactions.Orders.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A page of order statuses; TotalCount (passed as limit) counts every allowed status.
    /// </summary>
    public class GetOrderStatusResponse
    {
        public GetOrderStatusResponse(IReadOnlyCollection<OrderStatusSlim> orderStatuses, int limit)
        {
            OrderStatuses = orderStatuses;
            TotalCount = limit;
        }

        public IReadOnlyCollection<OrderStatusSlim> OrderStatuses { get; }

        public int TotalCount { get; }
    }
}
