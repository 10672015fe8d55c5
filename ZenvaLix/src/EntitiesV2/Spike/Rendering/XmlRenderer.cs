/*
 * Base for turning entities into XML. Subclasses implement Render for one item, and the
 * RenderDocument overloads build a whole document from either one item or a sequence.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZenvaLix.EntitiesV2.Spike.Rendering
{
    public abstract class XmlRenderer<T> : IXmlRenderer<T>
    {
        public abstract XmlElement Render(XmlDocument document, T source, int index);

        public XmlDocument RenderDocument(T source)
        {
            var xmlDocument = new XmlDocument();

            // A single item becomes the document element itself and always gets index 0.
            xmlDocument.AppendChild(Render(xmlDocument, source, 0));

            return xmlDocument;
        }

        public XmlDocument RenderDocument(IEnumerable<T> source, string rootElementName)
        {
            var xmlDocument = new XmlDocument();

            // rootElementName goes into the markup unchanged, so it must be a valid XML name or
            // LoadXml throws.
            xmlDocument.LoadXml("<" + rootElementName + "/>");

            var i = 0;

            foreach (var item in source)
            {
                // Indexes follow enumeration order starting at 0. An empty sequence yields only
                // the empty root element.
                xmlDocument.DocumentElement.AppendChild(Render(xmlDocument, item, i++));
            }

            return xmlDocument;
        }

        protected XmlAttribute CreateAttribute(XmlDocument document, string name, object value)
        {
            // A null value becomes an empty attribute value.
            var valueString = value != null ? value.ToString() : string.Empty;
            return umbraco.xmlHelper.addAttribute(document, name, valueString);
        }

        protected void AddAttribute(XmlDocument document, XmlElement element, string name, object value)
        {
            element.Attributes.Append(CreateAttribute(document, name, value));
        }
    }
}
