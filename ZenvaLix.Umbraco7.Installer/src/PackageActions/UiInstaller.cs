/*
 * Merges UI elements by alias: each incoming child replaces any existing child with the same alias
 * and is appended last, so [a, b] merged with [b, c] gives [a, b, c], and a child without an alias
 * attribute throws.
 */
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class UiInstaller
    {
        public XElement Merge(XElement existingUi, XElement ZenvalixUi)
        {
            foreach (var child in ZenvalixUi.Elements())
            {
                existingUi.Elements().Cast<XElement>().Where(e => e.Attribute("alias").Value == child.Attribute("alias").Value).Remove();
                existingUi.Add(child);
            }
            return existingUi;
        }
    }
}
