/*
 * Merges one <language> XML document into another by area alias, and CleanConfig removes the
 * add-on's marked elements; MergeLanguageText runs CleanConfig before Merge.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.Installer;
using System.Configuration;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class LanguageTextInstaller
    {

        public void Merge(XDocument targetConfig, XDocument sourceConfig)
        {
            if (sourceConfig.Element("language") == null)
            {
                throw new ConfigurationErrorsException("Source config does not contain the <language> root element");
            }

            Merge(targetConfig.Element("language"), sourceConfig.Element("language"));
        }

        public void Merge(XElement target, XElement source)
        {
            foreach (var sourceChild in source.Elements())
            {
                // Only target <area> children are candidates, matched on alias, and every target
                // area and source child needs an alias attribute or .Value throws. Inside an area
                // the recursion again looks for nested areas, so when there are none, every child
                // of the source area is appended to the matching target area.
                var existingTargetChild = target.Elements("area").Where(x => x.Attribute("alias").Value == sourceChild.Attribute("alias").Value);
                if (!existingTargetChild.Any())
                {
                    target.Add(sourceChild);
                }
                else
                {
                    Merge(existingTargetChild.First(), sourceChild);
                }

            }
        }

        /// <summary>
        /// Removes only elements marked type="zenvaLix", which lets uninstall strip the add-on's
        /// texts out of a shared language file.
        /// </summary>
        public void CleanConfig(XDocument langConfFile)
        {
            var xElements = langConfFile.Descendants().Cast<XElement>()
                .Where(element => (
                    (element.Attribute("type") != null &&
                     element.Attribute("type").Value == "zenvaLix")
                     )
                     );

            xElements.Remove();
        }


    }
}
