/*
 * Merges one .NET configuration document into another and strips the add-on's settings back out
 * again. Merge walks both <configuration> trees together, copying source elements the target lacks
 * and recursing into those that ElementEqualityComparer reports as already present. CleanConfig
 * deletes elements by name attribute, tagPrefix or element name. IsIisIntegratedConfig only checks
 * for a system.webServer section anywhere in the document.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Installer;
using System.Configuration;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class ConfigInstaller
    {
        /// <summary>
        /// True when the document contains a system.webServer section.
        /// </summary>
        public bool IsIisIntegratedConfig(XDocument config)
        {
            return config.Descendants("system.webServer").Any();
        }

        public void Merge(XDocument targetConfig, XDocument sourceConfig)
        {
            // Only the source root is checked; a target without <configuration> passes null into
            // the element merge.
            if (sourceConfig.Element("configuration") == null)
            {
                throw new ConfigurationErrorsException("Source config does not contain the <configuration> root element. Is it a valid .NET configuration files?");
            }

            Merge(targetConfig.Element("configuration"), sourceConfig.Element("configuration"));
        }

        /// <summary>
        /// Recursive merge: elements missing from the target are copied in whole, while matching
        /// ones are merged child by child, into the target element that matched.
        /// </summary>
        public void Merge(XElement target, XElement source)
        {
            var comparer = new ElementEqualityComparer();

            // Only child elements are merged, so the attributes and text of a matching source
            // element are not copied onto the target. Adding an element that already has a parent
            // clones it, which leaves sourceConfig unchanged.
            foreach (var sourceChild in source.Elements())
            {
                if (!target.Elements().Contains(sourceChild, comparer))
                {
                    target.Add(sourceChild);
                }
                else
                {
                    // When several target elements match, only the first one receives the nested
                    // merge.
                    Merge(target.Elements().First(e => comparer.Equals(e, sourceChild)), sourceChild);
                }
            }
        }

        public void CleanConfig(XDocument webConfig)
        {
            // Names compare case-insensitively, so <add name="ZenvaLix"/> and name="SYSCACHE" both
            // match. Any element whose tag contains commerce, subsonicservice or syscache also
            // matches, for example <commerce>, which is removed with its whole subtree.
            var xElements = webConfig.Descendants().Cast<XElement>()
                .Where(element => (element.Attribute("name") != null && (
                    (element.Attribute("name").Value.ToLower() == "commerce".ToLower())
                    ||
                     (element.Attribute("name").Value.ToLower() == "SubsonicService".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "PerRequestLifestyle".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "PaymentRequest".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "PaymentProcessor".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "ZenvaLixShop".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "ZenvaLix".ToLower())
                     ||
                     (element.Attribute("name").Value.ToLower() == "syscache".ToLower())))
                     ||
                     (element.Attribute("tagPrefix") != null &&
                      element.Attribute("tagPrefix").Value.ToLower() == "commerce".ToLower())
                     ||
                     element.Name.ToString().ToLower().Contains("commerce")
                     ||
                     element.Name.ToString().ToLower().Contains("subsonicservice")
                     || element.Name.ToString().ToLower().Contains("syscache")
                     );

            xElements.Remove();
        }


    }
}
