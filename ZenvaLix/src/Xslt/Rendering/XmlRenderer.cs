/*
 * Base for every renderer here: subclasses implement the typed Render, and this class wraps it
 * into whole documents and a type-checked untyped entry point. It also supplies helpers that turn
 * values into attributes and child elements. The helpers convert values with ToString and map null
 * to an empty string.
 */
using System.Collections.Generic;
using System.Xml;
using System;

namespace ZenvaLix.Xslt.Rendering
{
    public abstract class XmlRenderer<T> : IXmlRenderer<T>, IXmlRenderer
    {
        public abstract XmlElement Render(XmlDocument document, T source, int index);

        public XmlDocument RenderDocument(T source)
        {
            var document = new XmlDocument();
            // The single rendered element becomes the document element and gets index 0.
            document.AppendChild(Render(document, source, 0));
            return document;
        }

        public virtual XmlDocument RenderDocument(IEnumerable<T> source, string rootElementName) {
            var document = new XmlDocument();
            // The root name is parsed as markup, so it must be a valid XML name or LoadXml throws;
            // items are appended under it with indexes 0 to n-1.
            document.LoadXml("<" + rootElementName + "/>");

            var index = 0;
            foreach (T item in source) {
                document.DocumentElement.AppendChild(Render(document, item, index++));
            }

            return document;
        }

        protected XmlAttribute CreateAttribute(XmlDocument document, string name, object value)
        {
            var strValue = value != null ? value.ToString() : string.Empty;
            return AddAttribute(document, name, strValue);
        }

        protected XmlNode CreateElement(XmlDocument document, string name, object value)
        {
            var strValue = value != null ? value.ToString() : string.Empty;
            var element = CreateElement(document, name);
            element.InnerText =strValue;
            return element;
        }

        protected XmlNode CreateElement(XmlDocument document, string name)
        {
           return document.CreateElement(name);
        }

        protected void AddAttribute(XmlDocument document, XmlElement element, string name, object value)
        {
            // Appending an attribute whose name is already on the element replaces the earlier
            // one, so the last value written wins.
            element.Attributes.Append(CreateAttribute(document, name, value));
        }

        /// <summary>
        /// Despite its name, this only creates a detached attribute with its value set; the
        /// element-taking overload is the one that attaches it.
        /// </summary>
        protected XmlAttribute AddAttribute(XmlDocument xmlDoc, string name, string value)
        {
            var attribute = xmlDoc.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        protected void AddElement(XmlDocument document, XmlElement element, string name, object value)
        {
            element.AppendChild(CreateElement(document, name, value));
        }

        protected void AddElement(XmlDocument document, XmlElement element, string name)
        {
            element.AppendChild(CreateElement(document, name));
            
        }

        public virtual bool CanRender(object obj)
        {
            // Compares exact runtime types, so an instance of a subclass of T is rejected, and a
            // null obj throws on GetType.
            return obj.GetType() == typeof (T);
        }

        public virtual XmlElement Render(XmlDocument document, object obj, int index)
        {
            if (!CanRender(obj))
            {
                throw new ArgumentException(string.Format("Renderer only supports {0}. Please verify with CanRender(object).", typeof(T).Name), "obj");
            }
            return Render(document, (T) obj, index);
        }
    }
}
