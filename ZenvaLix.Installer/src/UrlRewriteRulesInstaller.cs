/*
 * Merges URL rewrite rules by name: rules in the existing rewrites element, which lives in the
 * urlrewriting.net schema namespace, are removed when a new rule has the same name, then all new
 * rules are appended. The new rules are read from a rewrites element with no namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Installer
{
    public class UrlRewriteRulesInstaller
    {
        XNamespace ns = "http://www.urlrewriting.net/schemas/config/2006/07";

        public XElement Merge(XElement existingUrlRewrites, XElement newUrlRewrites)
        {
            existingUrlRewrites = Remove(existingUrlRewrites, newUrlRewrites);

            existingUrlRewrites.Element(ns + "rewrites").Add(newUrlRewrites.Element("rewrites").Elements());
            return existingUrlRewrites;
        }

        public XElement Remove(XElement existingUrlRewrites, XElement newUrlRewrites)
        {
            // With no existing rules there is nothing to remove, so the name comparison is
            // skipped.
            if (existingUrlRewrites.Element(ns + "rewrites").Elements().Count() == 0)
                return existingUrlRewrites;

            foreach (XElement child in newUrlRewrites.Element("rewrites").Elements())
            {
                IEnumerable<XElement> elementsToRemove = from e in existingUrlRewrites.Element(ns + "rewrites").Elements().Cast<XElement>()
                                                         where (e.Attribute("name").Value == child.Attribute("name").Value)
                                                         select e;
                elementsToRemove.Remove();
            }

            return existingUrlRewrites;
        }
    }
}
