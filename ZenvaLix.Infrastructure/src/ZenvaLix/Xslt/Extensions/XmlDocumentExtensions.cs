namespace ZenvaLix.Xslt.Extensions
{
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// XmlDocument extension methods.
    /// </summary>
    public static class XmlDocumentExtensions
    {
        /// <summary>
        /// Gets an XPathNodeIterator Object. It can be used to iterate through all nodes in the XML document.
        /// </summary>
        /// <param name="document">The XmlDocument instance for which the iterator will be returned.</param>
        /// <returns>XPathNodeIterator.</returns>
        public static XPathNodeIterator GetXPathNodeIterator(this XmlDocument document)
        {
            // Selecting "." yields one node, the document root, from which a stylesheet can walk
            // down to the errors element. A null document gives a null iterator.
            return document != null ? document.CreateNavigator().Select(".") : null;
        }
    }
}
