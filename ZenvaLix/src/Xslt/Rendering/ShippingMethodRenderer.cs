/*
 * Renders a ShippingMethod as a shippingMethod element. Stored fields are combined with display
 * text from its description for the current culture and with values derived from its default
 * payment method.
 */
using System;
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Xslt.Rendering
{
    public class ShippingMethodRenderer : XmlRenderer<ShippingMethod>
    {
        private readonly ILocalizationContext _localizationContext;

        public ShippingMethodRenderer(
            ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

        public override XmlElement Render(XmlDocument document, ShippingMethod source, int index)
        {
            // Document and source are rejected when null; the localization context is used without
            // a check.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // When no description matches the current culture code, desc is null and displayName,
            // deliveryText and description become empty strings.
            var desc = source.GetDescription(_localizationContext.CurrentCultureCode);
            XmlElement shippingElement = document.CreateElement("shippingMethod");
            AddAttribute(document, shippingElement, "index", index);
            AddAttribute(document, shippingElement, "name", source.Name);
            AddAttribute(document, shippingElement, "displayName", desc != null ? desc.DisplayName : string.Empty);
            AddAttribute(document, shippingElement, "deliveryText", desc != null ? desc.DeliveryText : string.Empty);
            AddAttribute(document, shippingElement, "description", desc != null ? desc.Description : string.Empty);
            AddAttribute(document, shippingElement, "image", source.ImageMediaId);
            AddAttribute(document, shippingElement, "shippingMethodId", source.ShippingMethodId);
            // The bool goes through the base conversion's ToString, so the attribute reads True or
            // False.
            AddAttribute(document, shippingElement, "hasDefaultPaymentMethod", source.DefaultPaymentMethod != null);
            // Holds the default payment method's id as text, or an empty string when there is
            // none, which keeps it consistent with hasDefaultPaymentMethod.
            AddAttribute(document, shippingElement, "defaultPaymentMethod", source.DefaultPaymentMethod != null ? source.DefaultPaymentMethod.PaymentMethodId.ToString() : "");
            AddAttribute(document, shippingElement, "serviceName", source.ServiceName);
            
            return shippingElement;
        }
    }
}
