/*
 * Merges language XML trees and strips entries tagged for the add-on. The document-level Merge
 * checks the source root and then recurses through child elements, adding unmatched ones and
 * descending into matched areas. CleanConfig works on its own over a whole document.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    /// <summary>
    /// Merges the add-on's language texts into a back-office language file by alias, and removes
    /// entries whose type attribute is "Zenvalix".
    /// </summary>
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

        /// <summary>
        /// Matching is only against "area" children, so below the first level nothing matches. For
        /// example, a source area aliased "x" whose twin exists in the target is recursed into, and
        /// each of its keys is appended. A source child without an alias attribute throws. Adding
        /// an element that still has a parent adds a copy, so the source tree stays intact.
        /// </summary>
        public void Merge(XElement target, XElement source)
        {
            foreach (XElement sourceChild in source.Elements())
            {
                var matchingAreas = target.Elements("area").Where(x => x.Attribute("alias").Value == sourceChild.Attribute("alias").Value);

                if (!matchingAreas.Any())
                {
                    target.Add(sourceChild);
                }
                else
                {
                    Merge(matchingAreas.First(), sourceChild);
                }
            }
        }

        public void CleanConfig(XDocument langConfFile)
        {
            // Each matching element is removed together with everything inside it, at any depth.
            langConfFile.Descendants().Cast<XElement>()
                .Where(element => element.Attribute("type") != null && element.Attribute("type").Value == "Zenvalix")
                .Remove();
        }
    }
}
