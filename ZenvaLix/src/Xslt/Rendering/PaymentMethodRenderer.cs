/*
 * Renders a PaymentMethod as a paymentMethod element. Fields stored on the method are combined
 * with a display name and description taken from its description for the culture reported by the
 * injected localization context.
 */
using System;
using System.Xml;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Xslt.Rendering
{
    public class PaymentMethodRenderer : XmlRenderer<PaymentMethod>
    {
        private readonly ILocalizationContext _localizationContext;

        public PaymentMethodRenderer(
            ILocalizationContext localizationContext)
        {
            _localizationContext = localizationContext;
        }

         public override XmlElement Render(XmlDocument document, PaymentMethod source, int index)
         {
            // Both arguments are checked before use; the localization context itself is not
            // checked, so it has to be provided at construction.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // When no description exists for the current culture code, desc is null and
            // displayName and description are written as empty strings instead.
            PaymentMethodDescription desc = source.GetDescription(_localizationContext.CurrentCultureCode);
            XmlElement paymentElement = document.CreateElement("paymentMethod");
            AddAttribute(document, paymentElement, "index", index);
            AddAttribute(document, paymentElement, "paymentMethodId", source.PaymentMethodId);
            AddAttribute(document, paymentElement, "name", source.Name);
            AddAttribute(document, paymentElement, "displayName", desc != null ? desc.DisplayName : string.Empty);
            AddAttribute(document, paymentElement, "description", desc != null ? desc.Description : string.Empty);
            AddAttribute(document, paymentElement, "image", source.ImageMediaId);
            AddAttribute(document, paymentElement, "serviceName", source.PaymentMethodServiceName);

            return paymentElement;
         }
    }
}
