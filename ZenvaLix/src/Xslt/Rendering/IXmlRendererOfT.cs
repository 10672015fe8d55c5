/*
 * Typed renderer extending the object-based one, adding whole-document output for one item or for
 * a sequence.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZenvaLix.Xslt.Rendering
{
    public interface IXmlRenderer<T> : IXmlRenderer
    {
        XmlElement Render(XmlDocument document, T source, int index);
        XmlDocument RenderDocument(T source);
        /// <summary>
        /// The sequence overload takes the name of the root element that holds the rendered items.
        /// </summary>
        XmlDocument RenderDocument(IEnumerable<T> source, string rootElementName);
    }
}
