/*
 * Decides when two XML elements count as the same node while merging: the names must match and
 * every attribute on the second element must appear on the first with an equal value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZenvaLix.Installer {
    public class ElementEqualityComparer : IEqualityComparer<XElement> {

        public bool Equals(XElement x, XElement y)
        {
            if (x.Name != y.Name) {
                return false;
            }

            // Only y's attributes are checked, so x with extra attributes still equals y, but not
            // the reverse.
            foreach (var sourceAttribute in y.Attributes()) {
                if (x.Attribute( sourceAttribute.Name ) == null) {
                    return false;
                }
                if (x.Attribute( sourceAttribute.Name ).Value != sourceAttribute.Value) {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(XElement obj)
        {
            // The hash covers the name only, which elements that Equals treats as equal share.
            return obj.Name.GetHashCode();
        }
    }
}
