/*
 * Merges URL rewrite rules by name: Merge first calls Remove to drop existing rules named like
 * incoming ones, then appends every incoming rule.
 */
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class UrlRewriteRulesInstaller
    {
        XNamespace ns = "http://www.urlrewriting.net/schemas/config/2006/07";

        public XElement Merge(XElement existingUrlRewrites, XElement newUrlRewrites)
        {
            existingUrlRewrites = Remove(existingUrlRewrites, newUrlRewrites);
            // The existing document's rewrites element is looked up in this namespace, while the
            // incoming one is read by the unqualified name "rewrites".
            existingUrlRewrites.Element(ns + "rewrites").Add(newUrlRewrites.Element("rewrites").Elements());
            return existingUrlRewrites;
        }

        public XElement Remove(XElement existingUrlRewrites, XElement newUrlRewrites)
        {
            // An empty existing rule list is returned as is, skipping the name comparison.
            if (existingUrlRewrites.Element(ns + "rewrites").Elements().Count() == 0)
            {
                return existingUrlRewrites;
            }

            foreach (var child in newUrlRewrites.Element("rewrites").Elements())
            {
                existingUrlRewrites.Element(ns + "rewrites").Elements().Cast<XElement>().Where(e => e.Attribute("name").Value == child.Attribute("name").Value).Remove();
            }
            return existingUrlRewrites;
        }
    }
}
