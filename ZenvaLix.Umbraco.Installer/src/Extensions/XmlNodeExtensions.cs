/*
 * Reads an XmlNode attribute as text, giving an empty string rather than null when the node has no
 * attribute collection or no attribute of that name.
 */
using System;
using System.Xml;

namespace ZenvaLix.Umbraco.Installer.Extensions
{
    public static class XmlNodeExtensions
    {
        public static string GetAttributeValueFromNode(this XmlNode node, string attributeName)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            var value = string.Empty;

            if (node.Attributes != null && node.Attributes[attributeName] != null)
            {
                value = node.Attributes[attributeName].InnerText;
            }
            return value;
        }
    }
}
