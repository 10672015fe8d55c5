/*
 * Renders one order line as a lineItem element with its pricing fields as attributes. It adds an
 * orderProperties child with each of the line's properties and a discounts child with the
 * discounts attached to the line. Both child renderers are required at construction and are called
 * once per property or discount, in the same document. The discounts are not read from the passed
 * object but from a second lookup of the line by its OrderLineId.
 */
using System;
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using System.Linq;

namespace ZenvaLix.Xslt.Rendering
{
    public class OrderLineRenderer : XmlRenderer<OrderLine>
    {
        private readonly IXmlRenderer<OrderProperty> _orderPropertyRender;
        private readonly IXmlRenderer<Discount> _discountRenderer;

        /// <summary>
        /// Null renderers are rejected here, so Render can call both without checks.
        /// </summary>
        public OrderLineRenderer(IXmlRenderer<OrderProperty> orderPropertyRenderer, IXmlRenderer<Discount> discountRenderer) {
            if (orderPropertyRenderer == null) {
                throw new ArgumentNullException("orderPropertyRenderer");
            }
            if (discountRenderer == null) {
                throw new ArgumentNullException("discountRenderer");
            }

            _orderPropertyRender = orderPropertyRenderer;
            _discountRenderer = discountRenderer;
        }

        public override XmlElement Render(XmlDocument document, OrderLine source, int index) {
            XmlElement lineItemElement = document.CreateElement("lineItem");

            AddAttribute(document, lineItemElement, "index", index);
            AddAttribute(document, lineItemElement, "sku", source.Sku);
            AddAttribute(document, lineItemElement, "variantSku", source.VariantSku);
            AddAttribute(document, lineItemElement, "productName", source.ProductName);
            // Money values pass through ToInvariantString, while index and quantity go through the
            // base conversion with plain ToString.
            AddAttribute(document, lineItemElement, "price", source.Price.ToInvariantString());
            AddAttribute(document, lineItemElement, "quantity", source.Quantity);
            AddAttribute(document, lineItemElement, "discount", source.Discount.ToInvariantString());
            AddAttribute(document, lineItemElement, "unitDiscount", source.UnitDiscount.ToInvariantString());
            AddAttribute(document, lineItemElement, "vat", source.VAT.ToInvariantString());
            AddAttribute(document, lineItemElement, "vatRate", source.VATRate.ToInvariantString());
            AddAttribute(document, lineItemElement, "total", source.Total.ToInvariantString());

            var orderPropertiesElement = document.CreateElement("orderProperties");
            foreach(OrderProperty property in source.OrderProperties) {
                // Every property gets index 0; OrderPropertyRenderer writes no index attribute, so
                // with that renderer the value has no effect on the output.
                var orderPropertyElement = _orderPropertyRender.Render(document, property, 0);
                orderPropertiesElement.AppendChild(orderPropertyElement);    
            }
            lineItemElement.AppendChild(orderPropertiesElement);

            // The line is looked up again by its id and that result's Discounts are rendered, so
            // the discounts shown reflect what the lookup returns rather than the source object's
            // own state.
            var orderline = OrderLine.SingleOrDefault(e => e.OrderLineId == source.OrderLineId);
            var discountIndex = 0;
            XmlElement discountsElement = document.CreateElement("discounts");
            foreach(Discount discount in orderline.Discounts)
            {
                discountsElement.AppendChild(_discountRenderer.Render(document, discount, discountIndex++));
            }
            lineItemElement.AppendChild(discountsElement);

            return lineItemElement;
        }
    }
}
