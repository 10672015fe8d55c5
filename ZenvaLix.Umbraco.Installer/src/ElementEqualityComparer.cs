/*
 * Decides whether two config elements count as the same. Elements whose qualified names differ
 * never match. Same-named ones go to a comparer picked by local name: dependentAssembly has its
 * own rule, and every other name gets the generic attribute check.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    public class ElementEqualityComparer : IEqualityComparer<XElement>
    {
        public bool Equals(XElement x, XElement y)
        {
            if (x.Name != y.Name)
                return false;

            var comparer = GetEqualityComparer(x.Name.LocalName);

            return comparer.Equals(x, y);
        }

        public int GetHashCode(XElement obj)
        {
            // Hashes by name alone; since Equals requires equal names, any two elements it matches
            // share a hash.
            return obj.Name.GetHashCode();
        }

        private IEqualityComparer<XElement> GetEqualityComparer(string elementName)
        {
            switch (elementName)
            {
                case "dependentAssembly":
                    return new ElementEqualityComparerDependentAssembly();
                default:
                    return new GenericElementEqualityComparer();
            }
        }
    }
}
