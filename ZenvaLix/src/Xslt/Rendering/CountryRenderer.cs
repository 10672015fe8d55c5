/*
 * Turns a Country into a single country element whose index, countryId, culture and name
 * attributes are written through the base AddAttribute, so a null value becomes an empty attribute
 * rather than being skipped.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
    public class CountryRenderer : XmlRenderer<Country>
    {
        public override XmlElement Render(XmlDocument document, Country source, int index)
        {
            XmlElement countryElement = document.CreateElement("country");

            AddAttribute(document, countryElement, "index", index);
            AddAttribute(document, countryElement, "countryId", source.CountryId);
            AddAttribute(document, countryElement, "culture", source.Culture);
            AddAttribute(document, countryElement, "name", source.Name);

            return countryElement;
        }
    }
}
