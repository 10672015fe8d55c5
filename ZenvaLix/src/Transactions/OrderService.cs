using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Transactions
{
    /// <summary>
    /// Provides order related functionality.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Changes the PurchaseOrder to the new OrderStatus.
        /// </summary>
        /// <param name="purchaseOrder">The PurchaseOrder.</param>
        /// <param name="newOrderStatus">New OrderStatus</param>
        public virtual void ChangeOrderStatus(PurchaseOrder purchaseOrder, OrderStatus newOrderStatus)
        {
            ChangeOrderStatus(purchaseOrder, newOrderStatus, String.Empty);
        }

        /// <summary>
        /// Adds the specified message to the audit trail linked to the PurchaseOrder.
        /// The audit trail will reflect the PurchaseOrders current OrderStatus.
        /// </summary>
        /// <param name="purchaseOrder">The PurchaseOrder.</param>
        /// <param name="message">The message.</param>
        public virtual void AddAuditTrail(PurchaseOrder purchaseOrder, string message)
        {
            AddAuditTrail(purchaseOrder, purchaseOrder.OrderStatus, message);
        }

        /// <summary>
        /// Adds an entry to the audit trail linked to the PurchaseOrder with the specified OrderStatus 
        /// but without a message.
        /// </summary>
        /// <param name="purchaseOrder">The PurchaseOrder.</param>
        /// <param name="orderStatus">The OrderStatus</param>
        public virtual void AddAuditTrail(PurchaseOrder purchaseOrder, OrderStatus orderStatus)
        {
            var orderAudit = new OrderStatusAudit()
                                 {
                                     NewOrderStatus = orderStatus,
                                     PurchaseOrder = purchaseOrder
                                 };

            purchaseOrder.AddOrderStatusAudit(orderAudit);
        }

        /// <summary>
        /// Adds an entry to the audit trail linked to the PurchaseOrder with the specified OrderStatus 
        /// and specified message.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="orderStatus">The order status.</param>
        /// <param name="message">The message.</param>
        public virtual void AddAuditTrail(PurchaseOrder purchaseOrder, OrderStatus orderStatus, string message)
        {
            var orderAudit = new OrderStatusAudit()
                                 {
                                     NewOrderStatus = orderStatus,
                                     PurchaseOrder = purchaseOrder,
                                     Message = message
                                 };

            purchaseOrder.AddOrderStatusAudit(orderAudit);
        }

        /// <summary>
        /// Adds an entry to the audit trail linked to the PurchaseOrder with the specified OrderStatus 
        /// and specified message.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="orderStatus">The order status.</param>
        /// <param name="message">The message.</param>
        /// <param name="userName">Name of the user changing the status</param>
        public virtual void AddAuditTrail(PurchaseOrder purchaseOrder, OrderStatus orderStatus, string message,
                                          string userName)
        {
            var orderAudit = new OrderStatusAudit()
                                 {
                                     NewOrderStatus = orderStatus,
                                     PurchaseOrder = purchaseOrder,
                                     Message = message,
                                     CreatedBy = userName
                                 };

            purchaseOrder.AddOrderStatusAudit(orderAudit);
        }

        /// <summary>
        /// Changes the PurchaseOrder to the new OrderStatus.
        /// </summary>
        /// <param name="purchaseOrder">The PurchaseOrder.</param>
        /// <param name="newOrderStatus">New OrderStatus</param>
        /// <param name="userName">Name of the user changing the order status</param>
        public virtual void ChangeOrderStatus(PurchaseOrder purchaseOrder, OrderStatus newOrderStatus, string userName)
        {
            var oldOrderStatusName = purchaseOrder.OrderStatus.Name;
            purchaseOrder.OrderStatus = newOrderStatus;

            if (newOrderStatus.IncludeInAuditTrail)
            {
                AddAuditTrail(purchaseOrder, newOrderStatus,
                                          string.Format("{0} => {1}.", oldOrderStatusName, newOrderStatus.Name), userName);
            }

            purchaseOrder.Save();

            if (!String.IsNullOrEmpty(newOrderStatus.Pipeline))
            {
                if (PipelineFactory.Create<PurchaseOrder>(newOrderStatus.Pipeline).Execute(purchaseOrder) == PipelineExecutionResult.Error)
                {
                    throw new PipelineException(
                        "Could not execute pipeline for status " + newOrderStatus.Name);
                }
            }
        }
    }
}
