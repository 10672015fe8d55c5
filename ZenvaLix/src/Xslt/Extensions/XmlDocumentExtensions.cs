/*
 * Turns an XmlDocument into an iterator over its document node, and returns null for a null
 * document.
 */
using System.Xml;
using System.Xml.XPath;

namespace ZenvaLix.Xslt.Extensions
{
  internal static class XmlDocumentExtensions
  {
    internal static XPathNodeIterator GetXPathNodeIterator(this XmlDocument document)
    {
      if (document == null)
        return null;
      return document.CreateNavigator().Select(".");
    }
  }
}
