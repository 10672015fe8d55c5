/*
 * Edits .NET configuration XML with LINQ to XML. Merge walks a source <configuration> tree into a
 * target, adding child elements the target lacks and descending into ones it already has;
 * CleanConfig strips the add-on's entries; ModifyRuntimeConfig writes the components file path and
 * connection string into the source before it is merged; IsIisIntegratedConfig tells whether the
 * IIS integrated-mode source should also be merged.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Content;

namespace ZenvaLix.Installer
{
    public class ConfigInstaller
    {
        /// <summary>
        /// True for a system.webServer element at any depth, not only directly under the root.
        /// </summary>
        public bool IsIisIntegratedConfig(XDocument config)
        {
            return config.Descendants("system.webServer").Any();
        }

        /// <summary>
        /// Only the source root is checked; the merge then runs on the two &lt;configuration&gt;
        /// elements.
        /// </summary>
        public void Merge(XDocument targetConfig, XDocument sourceConfig)
        {
            XElement sourceElement = sourceConfig.Element("configuration");
            if (sourceElement == null)
                throw new ConfigurationErrorsException("Source config does not contain the <configuration> root element. Is it a valid .NET configuration files?");

            XElement targetElement = targetConfig.Element("configuration");
            Merge(targetElement, sourceElement);
        }

        /// <summary>
        /// Equality comes from ElementEqualityComparer; a matched child recurses into the first
        /// equal target child, so attributes of elements the target already has are kept as they
        /// are. An added element that already has a parent is cloned by LINQ to XML, so the source
        /// tree is not changed.
        /// </summary>
        public void Merge(XElement target, XElement source)
        {
            var comparer = new ElementEqualityComparer();
            foreach (XElement sourceChild in source.Elements())
            {
                if (!target.Elements().Contains(sourceChild, comparer))
                {
                    //Add element - it doesnt exist on targetconfig
                    target.Add(sourceChild);
                }
                else
                {
                    // Elements matches - merge its children
                    Merge(target.Elements().First(e => comparer.Equals(e, sourceChild)), sourceChild);
                }
            }
        }

        public void CleanConfig(XDocument webConfig)
        {
            // Matches any element case-insensitively: a name attribute equal to one of the listed
            // names, a tagPrefix of commerce, or an element name containing commerce or
            // subsonicservice, e.g. <add name="ZenvaLix"/>.
            IEnumerable<XElement> elements = from element in webConfig.Descendants().Cast<XElement>()
                                             where ((element.Attribute("name") != null && (element.Attribute("name").Value.ToLower() == "commerce".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "SubsonicService".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "PerRequestLifestyle".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "PaymentRequest".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "PaymentProcessor".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "ZenvaLixShop".ToLower() ||
                                                                                     element.Attribute("name").Value.ToLower() == "ZenvaLix".ToLower())) ||
                                                  (element.Attribute("tagPrefix") != null && element.Attribute("tagPrefix").Value.ToLower() == "commerce".ToLower()) ||
                                                   element.Name.ToString().ToLower().Contains("commerce") ||
                                                   element.Name.ToString().ToLower().Contains("subsonicservice"))                                                                                     
                                             select element;

            // The matches are copied to a list before removal, so removing does not disturb the
            // query; each removed element takes its descendants with it.
            elements.Remove();
        }

        /// <summary>
        /// Edits the second document in place and returns that same instance.
        /// </summary>
        public virtual XDocument ModifyRuntimeConfig(XDocument webConfig, XDocument zenvaLixConfig)
        {
            IEnumerable<XElement> elements = from element in zenvaLixConfig.Descendants().Cast<XElement>()
                                             where (element.Attribute("componentsConfigurationFile") != null)
                                             select element;

            // Only the first element with componentsConfigurationFile is rewritten; with none the
            // method throws before any change.
            if (elements.FirstOrDefault() == null)
                throw new ConfigurationErrorsException("componentsConfigurationFile attribute not found in configuration. Is it a valid zenvaLix configuration file?");

            elements.First().Attribute("componentsConfigurationFile").Value = ".\\umbraco\\zenvalix\\configuration\\Components.config";

            IEnumerable<XElement> connectionElement = from element in zenvaLixConfig.Descendants().Cast<XElement>()
                                                      where (element.Attribute("name") != null && element.Attribute("name").Value.ToLower() == "ZenvaLix".ToLower() && element.Attribute("connectionString") != null)
                                                      select element;

            // Throws if no element named ZenvaLix has a connectionString; the value comes from the
            // site's content service.
            connectionElement.First().Attribute("connectionString").Value = new ContentService().GetConnectionString();

            return zenvaLixConfig;
        }
    }
}
