/*
 * Handles web.config changes: it detects IIS integrated configs, merges a source config tree into
 * a target starting at the roots, and strips commerce and ZenvaLix related entries from a config.
 */
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Umbraco.Installer.Extensions;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class ConfigInstaller
    {
        public bool IsIisIntegratedConfig(XDocument config)
        {
            // Finds system.webServer at any depth by a name in no namespace; one such element is
            // enough.
            return config.Descendants("system.webServer").Any();
        }

        public void Merge(XDocument targetConfig, XDocument sourceConfig)
        {
            // Both documents need a root; the target is changed in place, and source nodes that
            // get added are copied into it.
            Merge(targetConfig.Root, sourceConfig.Root);
        }

        public void Merge(XElement target, XElement source)
        {
            var elementProvider = new ElementMergerProvider();

            // A root with no dedicated merger type gets GenericElementMerger, which walks all of
            // its children recursively.
            var merger = elementProvider.GetMerger(source);
            merger.Merge(target, source);
        }

        /// <summary>
        /// For example, &lt;add name="SubsonicService" type="x"/&gt; and a whole &lt;commerce&gt;
        /// section are removed, while &lt;add name="ZenvaLixExtra"/&gt; stays, since name values
        /// must match exactly. Tag names are tested through Name.ToString(), which for a namespaced
        /// element is {namespace}local, so the namespace text is searched too.
        /// </summary>
        public void CleanConfig(XDocument webConfig)
        {
            // Removed are elements whose name attribute is one of the listed values, whose
            // tagPrefix is "commerce", whose tag name contains "commerce", "subsonicservice" or
            // "syscache", or that IsZenvaLixDependentAssemblyElement flags. Matching ignores case.
            // Removing a matched element also removes its descendants.
            var bindingRemoves = from element in webConfig.Descendants().Cast<XElement>()
                                 where ((element.Attribute("name") != null && (
                                                                                 element.Attribute("name").Value.ToLower() == "commerce".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "SubsonicService".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "PerRequestLifestyle".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "PaymentRequest".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "PaymentProcessor".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "ZenvaLixShop".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "ZenvaLix".ToLower() ||
                                                                                 element.Attribute("name").Value.ToLower() == "syscache".ToLower()
                                                                               )
                                                                       )
                                 || (element.Attribute("tagPrefix") != null && element.Attribute("tagPrefix").Value.ToLower() == "commerce".ToLower())
                                 || (element.Name.ToString().ToLower().Contains("commerce") || element.Name.ToString().ToLower().Contains("subsonicservice") ||  element.Name.ToString().ToLower().Contains("syscache"))
                                 || element.IsZenvaLixDependentAssemblyElement())
                                 select element;
            // The query is lazy; Remove gathers every match into a list before detaching any, so
            // removing an ancestor does not disturb the removal of its matched descendants.
            bindingRemoves.Remove();
        }
    }
}
