/*
 * Renders a source item and its index into an XmlElement for a given document.
 */
using System.Xml;

namespace ZenvaLix.EntitiesV2.Spike.Rendering {
    public interface IXmlRenderer<T> {
        XmlElement Render(XmlDocument document, T source, int index);
    }
}
