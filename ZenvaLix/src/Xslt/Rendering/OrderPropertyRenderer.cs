/*
 * Writes a key/value pair as an orderProperty element with key and value attributes; the index
 * argument is ignored, so callers passing 0 or any other number get the same output.
 */
using System.Xml;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Xslt.Rendering
{
    public class OrderPropertyRenderer : XmlRenderer<OrderProperty>
    {
        public override XmlElement Render(XmlDocument document, OrderProperty source, int index)
        {
            XmlElement orderPropertyElement = document.CreateElement("orderProperty");

            AddAttribute(document, orderPropertyElement, "key", source.Key);
            AddAttribute(document, orderPropertyElement, "value", source.Value);

            return orderPropertyElement;
        }
    }
}
