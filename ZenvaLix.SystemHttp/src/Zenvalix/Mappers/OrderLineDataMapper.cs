/*
 * Writes an order line's built-in values onto a dynamic order line object, each wrapped with its
 * fixed id from BuiltInFieldIds.OrderLine.
 */
using ZenvaLix.Transactions.Orders.Models;
using Ids = ZenvaLix.Mappers.BuiltInFieldIds.OrderLine;

namespace ZenvaLix.Mappers
{
    /// <summary>
    /// Fills an order line's values under the keys OrderlineMetaMapper describes.
    /// </summary>
    public class OrderLineDataMapper
    {
        /// <summary>
        /// The assignments are bound at run time, so the object passed in must accept these member
        /// names; it is returned with the values set.
        /// </summary>
        public dynamic AddBuiltInProperties(dynamic orderLine, OrderLine item)
        {
            orderLine.Name = BuiltInFields.Value(Ids.Name, item.Name);
            orderLine.Sku = BuiltInFields.Value(Ids.Sku, item.Sku);
            orderLine.VariantSku = BuiltInFields.Value(Ids.VariantSku, item.VariantSku);
            orderLine.Quantity = BuiltInFields.Value(Ids.Quantity, item.Quantity);
            orderLine.ListPrice = BuiltInFields.Value(Ids.ListPrice, item.ListPrice);
            orderLine.Tax = BuiltInFields.Value(Ids.Tax, item.Tax);
            orderLine.Total = BuiltInFields.Value(Ids.Total, item.Total);

            return orderLine;
        }
    }
}
