using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer.Extensions
{
    public static class XElementExtensions
    {
        /// <summary>
        /// True for an assembly redirect of ZenvaLix's own: a dependentAssembly with a codeBase into bin\zenvalix (the
        /// same mark ElementEqualityComparerDependentAssembly matches them by).
        /// </summary>
        public static bool IsZenvaLixDependentAssemblyElement(this XElement element)
        {
            return element.Name.LocalName == "dependentAssembly"
                   && element.Descendants().Any(x => x.Name.LocalName == "codeBase" && x.Attribute("href") != null && x.Attribute("href").Value.Contains(@"bin\zenvalix"));
        }
    }
}
