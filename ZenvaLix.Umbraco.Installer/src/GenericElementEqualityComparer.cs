/*
 * Generic element match: the qualified names must be the same, and each attribute of y must be on
 * x with the same value; child content is ignored.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    internal class GenericElementEqualityComparer : IEqualityComparer<XElement>
    {
        public bool Equals(XElement x, XElement y)
        {
            if (x.Name != y.Name)
                return false;

            // With x as <add name="a" type="t"/> and y as <add name="a"/> the result is true; with
            // the two swapped it is false.
            foreach (var xAttribute in y.Attributes())
            {
                if (x.Attribute(xAttribute.Name) == null)
                    return false;
                if (x.Attribute(xAttribute.Name).Value != xAttribute.Value)
                    return false;
            }

            return true;
        }

        public int GetHashCode(XElement obj)
        {
            return new XNodeEqualityComparer().GetHashCode(obj);
        }
    }
}
