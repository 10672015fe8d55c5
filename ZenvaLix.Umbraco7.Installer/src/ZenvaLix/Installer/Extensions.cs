using System;
using System.Linq;
using System.Xml;

namespace ZenvaLix.Installer.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>The exception's type, message and stack trace, for one log entry.</summary>
        public static string FormatForLogging(this Exception exception)
        {
            return exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace;
        }
    }

    public static class XmlNodeExtensions
    {
        /// <summary>The attribute's value, or null when the node has no such attribute.</summary>
        public static string GetAttributeValueFromNode(this XmlNode node, string attributeName)
        {
            var attribute = node.Attributes == null ? null : node.Attributes[attributeName];
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>True when the attribute reads "true" (in any case).</summary>
        public static bool GetAttributeFlagFromNode(this XmlNode node, string attributeName)
        {
            bool flag;
            return bool.TryParse(node.GetAttributeValueFromNode(attributeName), out flag) && flag;
        }

        /// <summary>The projection of each child element of that name, in their order.</summary>
        public static T[] ProjectValueFromChildren<T>(this XmlNode node, string childName, Func<XmlNode, T> projection)
        {
            return node.ChildNodes.OfType<XmlElement>().Where(x => x.Name == childName).Select(x => projection(x)).ToArray();
        }
    }
}
