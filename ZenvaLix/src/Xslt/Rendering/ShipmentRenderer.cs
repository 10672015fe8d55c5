/*
 * Renders a Shipment as a shipment element of attributes. When both an address renderer and a
 * shipment address exist, it also adds one nested address element rendered with index 0.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Xslt.Rendering
{
    public class ShipmentRenderer : XmlRenderer<Shipment>
    {
        /// <summary>
        /// Left null by the parameterless constructor, which turns address output off for every
        /// shipment rendered by that instance.
        /// </summary>
        private readonly IXmlRenderer<IAddress> _addressRenderer;

        public ShipmentRenderer() {
            _addressRenderer = null;
        }

        public ShipmentRenderer(IXmlRenderer<IAddress> addressRenderer) {

            _addressRenderer = addressRenderer;
        }

        public override XmlElement Render(XmlDocument document, Shipment source, int index)
		{
			XmlElement shipmentElement = document.CreateElement("shipment");
			AddAttribute(document, shipmentElement, "index", index);
			AddAttribute(document, shipmentElement, "shipmentId", source.ShipmentId);
			AddAttribute(document, shipmentElement, "name", source.ShipmentName);
			AddAttribute(document, shipmentElement, "createdDate", source.CreatedOn);
		    // Reads ShippingMethodId through ShippingMethod, so the shipment's method must be
		    // loaded.
		    AddAttribute(document, shipmentElement, "shippingMethodId", source.ShippingMethod.ShippingMethodId);
            AddAttribute(document, shipmentElement, "deliveryNote", source.DeliveryNote);
            AddAttribute(document, shipmentElement, "trackAndTrace", source.TrackAndTrace);
            // Money values use ToInvariantString, while createdDate goes through the base
            // conversion's plain ToString.
            AddAttribute(document, shipmentElement, "price", source.ShipmentPrice.ToInvariantString());
		    AddAttribute(document, shipmentElement, "taxRate", source.TaxRate.ToInvariantString());
		    AddAttribute(document, shipmentElement, "tax", source.Tax.ToInvariantString());
            AddAttribute(document, shipmentElement, "shipmentTotal", source.ShipmentTotal.ToInvariantString());

            // A missing address or renderer leaves the element without a child; no empty
            // placeholder is written.
            if(_addressRenderer != null && source.ShipmentAddress != null )
            {
                shipmentElement.AppendChild(_addressRenderer.Render(document, source.ShipmentAddress, 0));
            }

			return shipmentElement;
		}
    }
}
