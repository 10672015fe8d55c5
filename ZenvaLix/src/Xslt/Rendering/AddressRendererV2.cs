/*
 * Turns one address into an XML "address" element for XSLT rendering. Its attributes carry the id,
 * name, contact details, postal lines and country name. The element is created from the caller's
 * document but left unattached, so the caller appends it.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
	public class AddressRendererV2 : XmlRenderer<IAddress>
	{
		public override XmlElement Render(XmlDocument document, IAddress source, int index)
		{
			var node = document.CreateElement("address");

			// index is the position the caller supplies. CustomerRendererV2 passes 0, 1, 2 and so
			// on for successive addresses.
			AddAttribute(document, node, "index", index);
			AddAttribute(document, node, "addressId", source.AddressId);
			AddAttribute(document, node, "addressName", source.AddressName);
			AddAttribute(document, node, "index", index);
			AddAttribute(document, node, "firstName", source.FirstName);
			AddAttribute(document, node, "lastName", source.LastName);
			AddAttribute(document, node, "emailAddress", source.EmailAddress);
			AddAttribute(document, node, "phoneNumber", source.PhoneNumber);
			AddAttribute(document, node, "mobilePhoneNumber", source.MobilePhoneNumber);
			AddAttribute(document, node, "company", source.CompanyName);
			AddAttribute(document, node, "line1", source.Line1);
			AddAttribute(document, node, "line2", source.Line2);
			AddAttribute(document, node, "postalCode", source.PostalCode);
			AddAttribute(document, node, "city", source.City);
			AddAttribute(document, node, "state", source.State);
			// Only the country's name is written, and Country must be set or this line throws.
			AddAttribute(document, node, "country", source.Country.Name);
			AddAttribute(document, node, "attention", source.Attention);
			return node;
		}
	}

}
