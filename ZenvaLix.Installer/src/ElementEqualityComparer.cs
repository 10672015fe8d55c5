/*
 * Decides whether two XML elements match by their name and by the second element's attributes,
 * which the first must also carry with equal values.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZenvaLix.Installer {
    public class ElementEqualityComparer : IEqualityComparer<XElement> {

        public bool Equals(XElement x, XElement y) {
            if (x.Name != y.Name) {
                return false;
            }
            // Only y's attributes drive this loop, so attributes found only on x, child elements
            // and text never affect the result.
            foreach (XAttribute a in y.Attributes()) {
                if (x.Attribute(a.Name) == null) {
                    return false;
                }
                if (x.Attribute(a.Name).Value != a.Value) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hashes the name only, which elements this Equals matches share.
        /// </summary>
        public int GetHashCode(XElement obj) {
            return obj.Name.GetHashCode();
        }
    }
}
