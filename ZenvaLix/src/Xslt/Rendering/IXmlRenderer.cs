/*
 * Object-based renderer building an XmlElement in a given document; CanRender reports whether an
 * object is handled.
 */
using System;
using System.Xml;

namespace ZenvaLix.Xslt.Rendering
{
    public interface IXmlRenderer
    {
        XmlElement Render(XmlDocument document, Object obj, int index);
        bool CanRender(Object obj);
    }
}
