/*
 * Contract for folding a source element's content into a target element in place.
 */
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    internal interface IElementMerger
    {
        void Merge(XElement target, XElement source);
    }
}
