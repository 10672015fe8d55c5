/*
 * Merges and removes the add-on's interface texts in a language XML file whose root is <language>,
 * matching area elements by their alias attribute.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Installer
{
    public class LanguageTextInstaller
    {
        public void Merge(XDocument targetConfig, XDocument sourceConfig)
        {
            XElement sourceElement = sourceConfig.Element("language");
            if (sourceElement == null)
                throw new ConfigurationErrorsException("Source config does not contain the <language> root element");

            XElement targetElement = targetConfig.Element("language");
            Merge(targetElement, sourceElement);
        }

        public void Merge(XElement target, XElement source)
        {
            foreach (XElement sourceChild in source.Elements())
            {
                // Only target children named area are candidates, so every source child, at every
                // depth, needs an alias attribute and either recurses into the first area with the
                // same alias or is appended.
                IEnumerable<XElement> el = target.Elements("area").Where(x => x.Attribute("alias").Value == sourceChild.Attribute("alias").Value);

                if (!el.Any())
                {
                    target.Add(sourceChild);
                }
                else
                {
                    Merge(el.First(), sourceChild);
                }
            }
        }

        public void CleanConfig(XDocument langConfFile)
        {
            // Only elements marked type="zenvaLix" count as the add-on's own, so texts in the
            // source need that marker to be removable.
            IEnumerable<XElement> element = from e in langConfFile.Descendants().Cast<XElement>()
                                            where (e.Attribute("type") != null &&
                                                  e.Attribute("type").Value == "zenvaLix")
                                            select e;

            // Removes each matched element from its parent, together with everything inside it.
            element.Remove();
        }
    }
}
