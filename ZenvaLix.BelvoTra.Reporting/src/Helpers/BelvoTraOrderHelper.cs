/*
 * Converts a store purchase order into the reporting service's order model, with its totals,
 * addresses, customer and one item per order line. Each line is filled from the order line first.
 * It is then enriched from the catalog product that matches its SKU, and after that from the
 * matching variant. Barcode and cost come from product properties whose names the caller passes
 * in. Variant values overwrite product values wherever the variant has them.
 */
using api.belvotra.com.v1.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    public class BelvoTraOrderHelper
    {
        internal static ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Order 
            ConvertOrderToServiceOrder(PurchaseOrder order, string barcodeProperty, string costProperty)
        {
            if (order == null)
            {
                throw new ArgumentNullException("order", "No order was supplied to convert");
            }

            // Orders with no completed date are stamped with the current local time.
            var orderDatetime = DateTime.Now;
            if(order.CompletedDate != null) orderDatetime = (DateTime)order.CompletedDate;
            // Missing totals are reported as 0.0 instead of failing the cast.
            var shipping = order.ShippingTotal == null ? 0.0 : (double)order.ShippingTotal;
            var grandTotal = order.OrderTotal == null ? 0.0 : (double)order.OrderTotal;
            var subTotal = order.SubTotal == null ? 0.0 : (double)order.SubTotal;
            var vatTotal = order.TaxTotal == null ? 0.0 : (double)order.TaxTotal;

            // Shipping address comes from the shipment named "Shipment". When the order has no
            // customer, the customer is built from the billing address instead.
            var serviceOrder = new Entities.ServiceEntities.v1.Order()
            {
                OrderNumber = order.OrderNumber,
                Cashier = "Website",
                Currency = order.BillingCurrency.ISOCode,
                OrderDate = orderDatetime,
                DeliveryCost = shipping,
                DeliveryTax = 0.0,
                GrandTotal = grandTotal,
                SubTotal = subTotal,
                TaxTotal = vatTotal,
                SalesChannel = order.ProductCatalogGroup.Name,
                SalesAssistant = "zenvaLix",
                OrderItems = ConvertToServiceOrderItems(order.OrderLines, barcodeProperty, costProperty),
                BillingAddress = BelvoTraCustomerHelper.ConvertToServiceAddress(order.BillingAddress),
                ShippingAddress = BelvoTraCustomerHelper.ConvertToServiceAddress(order.GetShippingAddress("Shipment")),
                Customer = order.Customer != null
                    ? BelvoTraCustomerHelper.ConvertCustomerToServiceCustomer(order.Customer)
                    : BelvoTraCustomerHelper.ConvertAddressToServiceCustomer(order.BillingAddress)
            };
            return serviceOrder;
        }

        internal static ICollection<api.belvotra.com.v1.Models.OrderItem> ConvertToServiceOrderItems(IEnumerable<OrderLine> orderLines, string barcodeProperty, string costProperty)
        {
            // Yields one item per line, in the same order.
            return orderLines.Select(l => ConvertOrderLineToServiceOrderLine(l, barcodeProperty, costProperty)).ToList();
        }

        internal static api.belvotra.com.v1.Models.OrderItem ConvertOrderLineToServiceOrderLine(OrderLine line, string barcodeProperty, string costProperty)
        {
            // A null line becomes a null entry in the item list.
            if (line == null) return null;

            var serviceOrderItem = new api.belvotra.com.v1.Models.OrderItem
            {
                Sku = line.Sku,
                VariantSku = line.VariantSku,
                ProductName = line.ProductName,
                ItemTax = (double)line.VAT,
                LineTotal = (double)line.Total,
                Quantity = line.Quantity,
                ItemPrice = (double)line.Price
            };

            // Only the base product is matched, that is the one with a null variant SKU.
            var product = EntitiesV2.Product.FirstOrDefault(p => p.Sku == line.Sku && p.VariantSku == null);
            // With no catalog match, the item keeps the order-line values only.
            if (product == null) return serviceOrderItem;

            // The catalog name replaces the name stored on the order line.
            serviceOrderItem.ProductName = product.Name;
            serviceOrderItem.CreatedOn = product.CreatedOn;
            SetValueFromPropertyIfExists(product, serviceOrderItem, barcodeProperty, (p,v) => p.Barcode = v);
            SetValueFromPropertyIfExists(product, serviceOrderItem, costProperty, (p, v) => p.CostEach = Convert.ToDouble(v));

            var variant = product.Variants.FirstOrDefault(p => p.VariantSku == line.VariantSku);
            // With no matching variant, the product-level barcode and cost stay.
            if (variant == null) return serviceOrderItem;

            serviceOrderItem.VariantName = variant.Name;
            serviceOrderItem.VariantCreatedOn = variant.CreatedOn;
            // These run after the product calls, so a variant value wins. If the variant lacks the
            // property, the product value remains.
            SetValueFromPropertyIfExists(variant, serviceOrderItem, barcodeProperty, (p, v) => p.Barcode = v);
            SetValueFromPropertyIfExists(variant, serviceOrderItem, costProperty, (p, v) => p.CostEach = Convert.ToDouble(v));

            return serviceOrderItem;
        }

        /// <summary>
        /// Calls the action with the value's string form only when the key is not blank and both
        /// the property and its value exist. Otherwise the item is left unchanged.
        /// </summary>
        private static void SetValueFromPropertyIfExists(EntitiesV2.Product product, api.belvotra.com.v1.Models.OrderItem line, string key, Action<api.belvotra.com.v1.Models.OrderItem, string> action)
        {
            if (string.IsNullOrWhiteSpace(key)) return;

            if (product == null) return;

            var property = product.GetProperty(key);
            if (property == null) return;

            var propertyValue = property.GetValue();
            if (propertyValue == null) return;

            action(line, propertyValue.ToString());
        }
    }
}
