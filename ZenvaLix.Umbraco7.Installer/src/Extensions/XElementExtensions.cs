/*
 * Extension methods that inspect dependentAssembly elements of an assembly-binding section. They
 * match elements by local name only, so any XML namespace on them is ignored.
 * IsZenvalixDependentAssemblyElement is built on ZenvalixAssemblyVersion, and both the version and
 * name lookups search all descendants and take the first match.
 */
namespace ZenvaLix.Umbraco7.Installer.Extensions
{
    using System.Linq;
    using System.Xml.Linq;

    public static class XElementExtensions
    {
        /// <summary>
        /// True only for a dependentAssembly whose codeBase points into bin\Zenvalix and carries a
        /// version.
        /// </summary>
        public static bool IsZenvalixDependentAssemblyElement(this XElement element)
        {
            // Checked here so that any other element yields false instead of reaching the
            // exception thrown by ZenvalixAssemblyVersion.
            if(element.Name.LocalName != "dependentAssembly")
                return false;

            return !string.IsNullOrEmpty(element.ZenvalixAssemblyVersion());
        }

        /// <summary>
        /// Returns the version of the first codeBase under this element whose href contains
        /// bin\Zenvalix, or null if there is none.
        /// </summary>
        public static string ZenvalixAssemblyVersion(this XElement @this)
        {
            if(@this.Name.LocalName != "dependentAssembly")
                throw new System.InvalidOperationException("This method must only be called on dependentAssembly elements");

            return (from element in @this.Descendants()
                    where element.Name.LocalName == "codeBase"
                    let e = new { element, href = element.Attribute("href") }
                    let f = new { e, version = e.element.Attribute("version") }
                    where f.e.href != null && f.e.href.Value.Contains(@"bin\Zenvalix") && f.version != null
                    select f.e.element.Attribute("version").Value).FirstOrDefault();
        }

        /// <summary>
        /// Returns the name attribute of the first assemblyIdentity descendant that has one, or
        /// null; throws on any element other than dependentAssembly, like ZenvalixAssemblyVersion.
        /// </summary>
        public static string AssemblyIdentityName(this XElement @this)
        {
            if (@this.Name.LocalName != "dependentAssembly")
                throw new System.InvalidOperationException("This method must only be called on dependentAssembly elements");

            return (from element in @this.Descendants()
                    where element.Name.LocalName == "assemblyIdentity"
                    let e = new { element, name = element.Attribute("name") }
                    where e.name != null
                    select e.name.Value).FirstOrDefault();
        }
    }
}
