/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace ZenvaLix.Xslt
{
    using System.Runtime.CompilerServices;
    using System.Xml.XPath;

    internal class NamespaceDoc
    {
        public NamespaceDoc()
        {
        }
    }
}
