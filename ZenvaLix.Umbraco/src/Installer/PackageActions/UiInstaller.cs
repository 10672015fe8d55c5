/*
 * Merges incoming create-UI entries into an existing UI element by alias: each incoming child
 * replaces any existing children with the same alias, so replaced entries move to the end.
 */
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class UiInstaller
    {
        public XElement Merge(XElement existingUi, XElement zenvalixUi)
        {
            foreach (var child in zenvalixUi.Elements())
            {
                var existingNodes = existingUi.Elements().Cast<XElement>().Where(e => e.Attribute("alias").Value == child.Attribute("alias").Value);

                existingNodes.Remove();

                existingUi.Add(child);
            }

            return existingUi;
        }
    }
}
