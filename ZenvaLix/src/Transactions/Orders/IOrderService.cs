/*
 * Declares the order operations behind the API: creating an order, reading one order or a page of
 * orders and their parts, and changing order lines, discounts, billing and shipments. Requests and
 * responses use the Orders models types, while some changes return the stored entities themselves.
 */
namespace ZenvaLix.Transactions.Orders
{
    using System;
    using System.Collections.Generic;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Marketing.Models;
    using ZenvaLix.Orders.Models;
    using ZenvaLix.Transactions.Orders.Models;

    /// <summary>
    /// Back-office order reads and changes for the v2 API.
    /// </summary>
    public interface IOrderService
    {
        CreateOrderResponse Create(CreateOrderRequest createOrderRequest);

        GetOrderStatusResponse GetAllowedStatusesExisting(GetOrderStatusRequest request);

        GetOrderStatusResponse GetAllowedStatuses(GetOrderStatusNewRequest request);

        GetAllOrdersResponse GetMany(GetAllOrdersRequest request);

        GetOrderResponse GetOrder(Guid guid);

        List<OperationResponse> DeleteOrderLines(DeleteOrderLineRequest operationRequest);

        List<OperationResponse> AddOrderLines(CreateOrderLineRequest operationRequest);

        /// <summary>
        /// The Update overloads are chosen by request type: changing orders yields a read-only set
        /// of operation responses, while changing one line returns the line entity.
        /// </summary>
        IReadOnlyCollection<OperationResponse> Update(UpdateOrdersRequest request);

        /// <summary>
        /// Both imported namespaces define OrderLine and Shipment, so each use names its namespace
        /// to pick either the stored entity or the API model.
        /// </summary>
        EntitiesV2.OrderLine Update(UpdateOrderLineRequest request);

        OrderAddress UpdateBilling(UpdateBillingRequest request);

        EntitiesV2.Shipment UpdateShipment(UpdateShipmentRequest request);

        /// <summary>
        /// Every resource read takes the same GetOrderResourceRequest and returns
        /// GetOrderResourceResponse of its item type.
        /// </summary>
        GetOrderResourceResponse<Models.Address> GetOrderBilling(GetOrderResourceRequest request);

        GetOrderResourceResponse<Models.Discount> GetOrderDiscounts(GetOrderResourceRequest request);

        CreateOrderDiscountResponse CreateOrderDiscount(CreateOrderDiscountRequest request);

        GetOrderResourceResponse<Models.PriceGroup> GetOrderPriceGroups(GetOrderResourceRequest request);

        GetOrderResourceResponse<OrderStatusAudit> GetOrderAudits(GetOrderResourceRequest request);

        GetOrderResourceResponse<Payment> GetOrderPayments(GetOrderResourceRequest request);

        List<OperationResponse> DeleteDiscounts(DeleteDiscountRequest request);

        CreateOrderAuditResponse CreateOrderAudit(CreateOrderAuditRequest request);

        GetOrderResourceResponse<Models.Shipment> GetOrderShipments(GetOrderResourceRequest request);

        GetOrderResourceResponse<Models.OrderLine> GetOrderLines(GetOrderResourceRequest request);

        Models.OrderLine GetOrderLine(GetOrderLineRequest request);
    }
}
