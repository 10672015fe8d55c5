/*
 * Renders a Customer as a customer element with its identity and contact fields as attributes.
 * Only when an address renderer was supplied does it also add an addresses child holding one
 * rendered element per customer address.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
    public class CustomerRenderer : XmlRenderer<Customer>
    {
        /// <summary>
        /// Null when built with the parameterless constructor, and Render uses that null as the
        /// switch that leaves out the addresses child.
        /// </summary>
        private readonly IXmlRenderer<IAddress> _addressRenderer;

        public CustomerRenderer()
        {
            _addressRenderer = null;
        }

        public CustomerRenderer(IXmlRenderer<IAddress> addressRenderer)
        {
            _addressRenderer = addressRenderer;
        }

        public override XmlElement Render(XmlDocument document, Customer source, int index)
        {
            XmlElement customerElement = document.CreateElement("customer");

            AddAttribute(document, customerElement, "index", index);
            AddAttribute(document, customerElement, "id", source.CustomerId);
            AddAttribute(document, customerElement, "firstName", source.FirstName);
            AddAttribute(document, customerElement, "lastName", source.LastName);
            AddAttribute(document, customerElement, "emailAddress", source.EmailAddress);
            AddAttribute(document, customerElement, "phoneNumber", source.PhoneNumber);
            AddAttribute(document, customerElement, "mobilePhoneNumber", source.MobilePhoneNumber);
            AddAttribute(document, customerElement, "memberId", source.MemberId);

            // With no address renderer, no addresses element is written at all, not even an empty
            // one; with one, a customer without addresses gets an empty addresses element.
            if(_addressRenderer != null)
            {
                var addressIndex = 0;
                XmlElement addressesElement = document.CreateElement("addresses");
                customerElement.AppendChild(addressesElement);

                // Addresses are numbered from 0 in enumeration order, so three addresses get
                // indexes 0, 1 and 2.
                foreach(var address in source.Addresses) {
                    addressesElement.AppendChild(_addressRenderer.Render(document, address, addressIndex++));
                }
            }

            return customerElement;
        }
    }
}
