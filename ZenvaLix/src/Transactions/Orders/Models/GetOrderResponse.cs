namespace ZenvaLix.Transactions.Orders.Models
{
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// One order and the store it belongs to.
    /// </summary>
    public class GetOrderResponse
    {
        public GetOrderResponse(ZenvaLix.Orders.Models.Order order, ProductCatalogGroup store)
        {
            Order = order;
            Store = store;
        }

        public ZenvaLix.Orders.Models.Order Order { get; }

        public ProductCatalogGroup Store { get; }
    }
}
