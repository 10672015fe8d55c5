/*
 * Replaces UI entries by alias: for each child of zenvalixUi, every existing child with the same
 * alias is removed and the new child appended, so each child in both must carry an alias
 * attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Installer
{
    public class UiInstaller
    {
        public XElement Merge(XElement existingUi, XElement zenvalixUi)
        {
            foreach (XElement child in zenvalixUi.Elements())
            {
                IEnumerable<XElement> elementsToRemove = from e in existingUi.Elements()
                                                         where (e.Attribute("alias").Value == child.Attribute("alias").Value)
                                                         select e;
                elementsToRemove.Remove();

                existingUi.Add(child);
            }

            return existingUi;
        }
    }
}
