/*
 * Writes an order's built-in values onto a dynamic order object, each one wrapped with its fixed
 * id from BuiltInFieldIds.Order so that a client can pair it with the field description.
 */
using ZenvaLix.Orders.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.Order;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills an order's values under the keys OrderMetaMapper describes. The order's totals come
    /// already formatted in its currency.
    /// </summary>
    public class OrderDataMapper
    {
        /// <summary>
        /// Because order is dynamic, each assignment is bound at run time, so the object passed in
        /// must accept these member names; the same object is returned with the values set.
        /// </summary>
        public dynamic AddBuiltInProperties(dynamic order, Order item)
        {
            order.OrderNumber = BuiltInFields.Value(Ids.OrderNumber, item.OrderNumber);
            order.Customer = BuiltInFields.Value(Ids.Customer, item.Customer);
            order.Email = BuiltInFields.Value(Ids.Email, item.Email);
            order.Store = BuiltInFields.Value(Ids.Store, item.Store);
            order.OrderDate = BuiltInFields.Value(Ids.OrderDate, item.OrderDate);
            // The member is named Status while the value comes from the order's OrderStatus.
            order.Status = BuiltInFields.Value(Ids.Status, item.OrderStatus);
            order.Currency = BuiltInFields.Value(Ids.Currency, item.Currency);
            order.SubTotal = BuiltInFields.Value(Ids.SubTotal, item.SubTotal);
            order.DiscountTotal = BuiltInFields.Value(Ids.DiscountTotal, item.DiscountTotal);
            order.TaxTotal = BuiltInFields.Value(Ids.TaxTotal, item.TaxTotal);
            order.ShippingTotal = BuiltInFields.Value(Ids.ShippingTotal, item.ShippingTotal);
            order.PaymentTotal = BuiltInFields.Value(Ids.PaymentTotal, item.PaymentTotal);
            order.Total = BuiltInFields.Value(Ids.Total, item.Total);
            order.Editable = BuiltInFields.Value(Ids.Editable, item.Editable);

            return order;
        }
    }
}
