/*
 * Replaces URL rewrite rules by name: Remove deletes existing rules that share a name with an
 * incoming one, then Merge appends every incoming rule. With existing rules A, B and incoming B,
 * C, the result is A, the new B, C.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class UrlRewriteRulesInstaller
    {
        /// <summary>
        /// The existing config's rewrites element is looked up in this namespace, while the
        /// incoming file's rewrites element is looked up with no namespace.
        /// </summary>
        XNamespace ns = "http://www.urlrewriting.net/schemas/config/2006/07";

        public XElement Merge(XElement existingUrlRewrites, XElement newUrlRewrites)
        {

            existingUrlRewrites = Remove(existingUrlRewrites, newUrlRewrites);

            existingUrlRewrites.Element(ns + "rewrites").Add(newUrlRewrites.Element("rewrites").Elements());

            return existingUrlRewrites;
        }
        
        public XElement Remove(XElement existingUrlRewrites, XElement newUrlRewrites)
        {
            if (existingUrlRewrites.Element(ns + "rewrites").Elements().Count() == 0)
            {
                return existingUrlRewrites;
            }
            
            foreach (var child in newUrlRewrites.Element("rewrites").Elements())
            {
                var existingNodes = existingUrlRewrites.Element(ns + "rewrites").Elements().Cast<XElement>().Where(e => e.Attribute("name").Value == child.Attribute("name").Value);

                existingNodes.Remove();
            }

            return existingUrlRewrites;
        }
    }
}
