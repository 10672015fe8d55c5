/*
 * Both overloads return a lazy query, so the tree is walked again, in document order, each time
 * the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Search.Extensions
{
    public static class XmlExtensions
    {
        /// <summary>
        /// Matches on local name only, ignoring namespace and case.
        /// </summary>
        public static IEnumerable<XElement> DescendantsCaseInsensitive(this XDocument document, string name)
        {
            return document.Descendants()
                .Where(node => string.Equals(node.Name.LocalName, name, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Uses the same match as the XDocument overload. It never returns the starting element
        /// itself, because Descendants excludes it.
        /// </summary>
        public static IEnumerable<XElement> DescendantsCaseInsensitive(this XElement document, string name)
        {
            return document.Descendants()
                .Where(node => string.Equals(node.Name.LocalName, name, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
