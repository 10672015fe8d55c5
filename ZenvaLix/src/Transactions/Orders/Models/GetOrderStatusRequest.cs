namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// A page of the statuses an existing order of a store may move to.
    /// </summary>
    public class GetOrderStatusRequest
    {
        public GetOrderStatusRequest(Guid orderGuid, Guid storeGuid, int startAt, int limit)
        {
            OrderGuid = orderGuid;
            StoreGuid = storeGuid;
            StartAt = startAt;
            Limit = limit;
        }

        public Guid OrderGuid { get; }

        public Guid StoreGuid { get; }

        public int StartAt { get; }

        public int Limit { get; }
    }
}
