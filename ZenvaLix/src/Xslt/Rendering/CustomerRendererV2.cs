/*
 * Renders a customer as an XML "customer" element with id, names, contact numbers and member id as
 * attributes. When an address renderer was injected, it nests every address under an "addresses"
 * child through that renderer.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
	public class CustomerRendererV2 : XmlRenderer<Customer>
	{
		private readonly IXmlRenderer<IAddress> _addressRenderer;

		/// <summary>
		/// With this constructor no address renderer is set, so Render leaves out the addresses
		/// element entirely.
		/// </summary>
		public CustomerRendererV2()
		{}

		public CustomerRendererV2(IXmlRenderer<IAddress> addressRenderer)
		{
			_addressRenderer = addressRenderer;
		}

		public override XmlElement Render(XmlDocument document, Customer source, int index)
		{
			var node = document.CreateElement("customer");

			AddAttribute(document, node, "index", index);
			AddAttribute(document, node, "id", source.CustomerId);
			AddAttribute(document, node, "firstName", source.FirstName);
			AddAttribute(document, node, "lastName", source.LastName);
			AddAttribute(document, node, "emailAddress", source.EmailAddress);
			AddAttribute(document, node, "phoneNumber", source.PhoneNumber);
			AddAttribute(document, node, "mobilePhoneNumber", source.MobilePhoneNumber);
			AddAttribute(document, node, "umbracoMemberId", source.MemberId);

			if (_addressRenderer != null)
			{
				// Addresses are numbered from 0 in enumeration order, so two addresses get index 0
				// and 1.
				int i = 0;
				var addressesNode = document.CreateElement("addresses");
				node.AppendChild(addressesNode);
				foreach (var address in source.Addresses)
				{
					addressesNode.AppendChild(_addressRenderer.Render(document, address, i++));
				}
			}

			return node;
		}
	}
}
