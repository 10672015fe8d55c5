using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions
{
    /// <summary>
    /// Service for working with changing any aspects related to an purchase order. In the implementating
    /// IOrderService (DefaultOrderService) all calls to any of its methods will validate the overall
    /// availablity before committing any stock. I.e., the service implementation ensures that even after
    /// an order has been confirmed and it concerns time sensitive products that particular timeslot still is
    /// available. Otherwise the call will throw an InventoryException.
    /// 
    /// The service implementation also ensures that discounts with limited usage deducts the correct amount
    /// if an order is cancelled (subsequent call to one of the outlined methods). So by calling the service
    /// implementation to do these tasks ensures that the overall validity of the IOrder is correct.
    /// </summary>
    public interface IOrderService
    {
        /// <summary>
        /// Availability is checked again before any stock is committed, so this can throw
        /// InventoryException even on an order that is already confirmed.
        /// </summary>
        void ChangeOrderStatus(PurchaseOrder purchaseOrder, OrderStatus newOrderStatus);

        /// <summary>
        /// The userName overload records who made the status change.
        /// </summary>
        void ChangeOrderStatus(PurchaseOrder purchaseOrder, OrderStatus newOrderStatus, string userName);

        /// <summary>
        /// Audit entries are kept with the order; the overload taking a status attaches that status
        /// to the entry.
        /// </summary>
        void AddAuditTrail(PurchaseOrder purchaseOrder, string message);
 
        void AddAuditTrail(PurchaseOrder purchaseOrder, OrderStatus orderStatus, string message);
     }
}
