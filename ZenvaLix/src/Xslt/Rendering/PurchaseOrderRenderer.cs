/*
 * Builds the full purchaseOrder element for an order. Its totals are written as attributes, and
 * each nested part goes to an injected renderer: order properties, line items, order-level
 * discounts, shipments, payments, the customer's addresses, the billing address and the customer.
 * Every child renderer is required and works in the caller's document. Children are built first
 * and attached at the end in a fixed order, with the customer element placed ahead of the rest.
 * Discounts tied to order lines are filtered out, which leaves them to the line item level.
 */
using System;
using System.Linq;
using System.Xml;
using ZenvaLix.Extensions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
    public class PurchaseOrderRenderer : XmlRenderer<PurchaseOrder>
    {
        private readonly IXmlRenderer<OrderLine> _lineItemRenderer;
        private readonly IXmlRenderer<IAddress> _addressRenderer;
        private readonly IXmlRenderer<Shipment> _shipmentRenderer;
        private readonly IXmlRenderer<Payment> _paymentRenderer;
        private readonly IXmlRenderer<Customer> _customerRenderer;
        private readonly IXmlRenderer<OrderProperty> _orderPropertyRender;
        private readonly IXmlRenderer<Discount> _discountRender;

        public PurchaseOrderRenderer(IXmlRenderer<OrderLine> lineItemRenderer,
            IXmlRenderer<Customer> customerRenderer,
            IXmlRenderer<IAddress> orderAddressRenderer,
            IXmlRenderer<Shipment> shipmentRenderer,
            IXmlRenderer<Payment> paymentRenderer,
            IXmlRenderer<OrderProperty> orderPropertyRenderer,
            IXmlRenderer<Discount> discountRenderer)
        {
            // Each renderer is checked for null in parameter order, so the first missing one is
            // named in the exception and Render never meets a null renderer.
            if (lineItemRenderer == null)
            {
                throw new ArgumentNullException("lineItemRenderer");
            }

            if (customerRenderer == null)
            {
                throw new ArgumentNullException("customerRenderer");
            }

            if (orderAddressRenderer == null)
            {
                throw new ArgumentNullException("orderAddressRenderer");
            }

            if (shipmentRenderer == null)
            {
                throw new ArgumentNullException("shipmentRenderer");
            }

            if (paymentRenderer == null)
            {
                throw new ArgumentNullException("paymentRenderer");
            }

            if (orderPropertyRenderer == null)
            {
                throw new ArgumentNullException("orderPropertyRenderer");
            }

            if (discountRenderer == null)
            {
                throw new ArgumentNullException("discountRenderer");
            }

            _lineItemRenderer = lineItemRenderer;
            _customerRenderer = customerRenderer;
            _addressRenderer = orderAddressRenderer;
            _shipmentRenderer = shipmentRenderer;
            _paymentRenderer = paymentRenderer;
            _orderPropertyRender = orderPropertyRenderer;
            _discountRender = discountRenderer;
        }

        public override XmlElement Render(XmlDocument document, PurchaseOrder source, int index)
        {
            XmlElement purchaseOrderElement = document.CreateElement("purchaseOrder");

            AddAttribute(document, purchaseOrderElement, "index", index);
            AddAttribute(document, purchaseOrderElement, "orderNumber", source.OrderNumber);
            AddAttribute(document, purchaseOrderElement, "orderGuid", source.OrderGuid);
            AddAttribute(document, purchaseOrderElement, "status", source.OrderStatus.Name);
            AddAttribute(document, purchaseOrderElement, "createdDate", source.CreatedDate);
            AddAttribute(document, purchaseOrderElement, "completedDate", source.CompletedDate);
            AddAttribute(document, purchaseOrderElement, "note", source.Note);
            AddAttribute(document, purchaseOrderElement, "vat", source.VAT.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "orderTotal", source.OrderTotal.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "discount", source.Discount.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "discountTotal", source.DiscountTotal.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "shippingTotal", source.ShippingTotal.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "paymentTotal", source.PaymentTotal.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "taxTotal", source.TaxTotal.ToInvariantString());
            AddAttribute(document, purchaseOrderElement, "subTotal", source.SubTotal.ToInvariantString());
            // lineItemCount counts lines, while productCount, added later, sums their quantities;
            // Count() enumerates OrderLines here and the loop below enumerates it again.
            AddAttribute(document, purchaseOrderElement, "lineItemCount", source.OrderLines.Count());
            AddAttribute(document, purchaseOrderElement, "billingCurrency", source.BillingCurrency.ISOCode);

            var orderPropertiesElement = document.CreateElement("orderProperties");
            // Order properties come from GetOrderProperties rather than a property, and each is
            // rendered with index 0.
            foreach(OrderProperty property in source.GetOrderProperties()) {
                var orderPropertyElement = _orderPropertyRender.Render(document, property, 0);
                orderPropertiesElement.AppendChild(orderPropertyElement);    
            }

            // lineItemIndex numbers the line elements 0, 1, 2 and so on, and productCount adds
            // each line's Quantity, so lines with quantities 3 and 2 give lineItemCount 2 and
            // productCount 5.
            var lineItemIndex = 0;
            var productCount = 0;
            XmlElement lineItemsElement = document.CreateElement("lineItems");
            foreach(OrderLine lineItem in source.OrderLines)
            {
                productCount += lineItem.Quantity;

                XmlElement lineItemElement = _lineItemRenderer.Render(document, lineItem, lineItemIndex++);
                lineItemsElement.AppendChild(lineItemElement);
            }

            // The order is fetched again by OrderId, and that result's Discounts are the ones
            // rendered rather than any discounts carried on the passed object.
            var purchaseOrder = PurchaseOrder.SingleOrDefault(e => e.OrderId == source.OrderId);

            var discountIndex = 0;
            XmlElement discountsElement = document.CreateElement("discounts");
            // Only discounts linked to no order line count as order-level here; a discount with
            // any order line is skipped, since OrderLineRenderer writes a line's discounts under
            // its lineItem.
            foreach (Discount discount in purchaseOrder.Discounts.Where(x => x.OrderLines.Count == 0))
            {
                discountsElement.AppendChild(_discountRender.Render(document, discount, discountIndex++));
            }

            var shipmentIndex = 0;
            XmlElement shipmentElement = document.CreateElement("shipments");
            // Shipments and payments are numbered independently, each starting from 0.
            foreach(Shipment shipment in source.Shipments) {
                shipmentElement.AppendChild(_shipmentRenderer.Render(document, shipment, shipmentIndex++));
            }

            var paymentIndex = 0;
            XmlElement paymentsElement = document.CreateElement("payments");
            foreach(Payment payment in source.Payments) {
                paymentsElement.AppendChild(_paymentRenderer.Render(document, payment, paymentIndex++));
            }

            var addressIndex = 0;
            XmlElement addressesElement = document.CreateElement("addresses");
            // Without a customer, the addresses element is still attached, just empty; the same
            // address renderer also serves the billing address below.
            if (source.Customer != null)
            {
                foreach (var address in source.Customer.Addresses)
                {
                    addressesElement.AppendChild(_addressRenderer.Render(document, address, addressIndex++));
                }
            }

            // Written only after the line loop has summed the quantities, so this attribute lands
            // after the other attributes on the element.
            AddAttribute(document, purchaseOrderElement, "productCount", productCount);

            // billingAddress is always attached; it holds one address rendered with index 0 when
            // GetBillingAddress returns one and is empty otherwise.
            XmlElement billingAddressElement = document.CreateElement("billingAddress");
            var billingAddress = source.GetBillingAddress();
            if(billingAddress != null)
            {
                billingAddressElement.AppendChild(_addressRenderer.Render(document, billingAddress, 0));
            }

            var customer = source.Customer;
            // Appended before the group of children below, so the customer element is the first
            // child whenever a customer exists.
            if(customer != null) {
                purchaseOrderElement.AppendChild(_customerRenderer.Render(document, customer, 0));
            }

            // The attachment order fixes the document order as discounts, orderProperties,
            // lineItems, shipments, payments, addresses and billingAddress; reordering these lines
            // reorders the output.
            purchaseOrderElement.AppendChild(discountsElement);
            purchaseOrderElement.AppendChild(orderPropertiesElement);
            purchaseOrderElement.AppendChild(lineItemsElement);
            purchaseOrderElement.AppendChild(shipmentElement);
            purchaseOrderElement.AppendChild(paymentsElement);
            purchaseOrderElement.AppendChild(addressesElement);
            purchaseOrderElement.AppendChild(billingAddressElement);

            return purchaseOrderElement;
        }
    }
}
