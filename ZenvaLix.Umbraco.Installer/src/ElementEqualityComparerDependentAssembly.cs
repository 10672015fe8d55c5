/*
 * Gives each dependentAssembly element an identity, the href of its first codeBase descendant
 * under bin\zenvalix, and lets ElementEqualityComparer match source and target redirects by that
 * identity alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    /// <summary>
    /// Two dependentAssembly elements match only when both carry a codeBase href containing
    /// "bin\zenvalix" and the hrefs are identical, so unrelated redirects never match.
    /// </summary>
    internal class ElementEqualityComparerDependentAssembly : IEqualityComparer<XElement>
    {
        public bool Equals(XElement x, XElement y)
        {
            // Differing local names simply don't match; only same-named elements other than
            // dependentAssembly raise the exception.
            if (x.Name.LocalName != y.Name.LocalName)
                return false;

            if (x.Name.LocalName != "dependentAssembly")
            {
                throw new InvalidOperationException("x and y must both represent dependentAssembly elements.");
            }

            var identityOfX = GetIdentity(x);
            var identityOfY = GetIdentity(y);

            // An element with no qualifying codeBase yields null, so it matches nothing, not even
            // an identical copy of itself.
            if(string.IsNullOrEmpty(identityOfX) || string.IsNullOrEmpty(identityOfY))
            {
                return false;    
            }

            return identityOfX == identityOfY;            
        }

        public int GetHashCode(XElement obj)
        {
            return new XNodeEqualityComparer().GetHashCode(obj);
        }

        private string DependentAssemblyHRef(XElement e)
        {
            var theseAreTheOnesThatWeNeedToCheckIfWeShouldInsertItemIntoConfig =
                e.Descendants().Where(element => element.Name.LocalName == "codeBase");

            var dependentAssemblyHref = theseAreTheOnesThatWeNeedToCheckIfWeShouldInsertItemIntoConfig
                .Select(element => new { element, href = element.Attribute("href") })
                .Where(y => y.href != null && y.href.Value.Contains(@"bin\zenvalix"))
                .Select(@as => @as.href.Value)
                .FirstOrDefault();

            return dependentAssemblyHref;
        }

        private string GetIdentity(XElement element)
        {
            return DependentAssemblyHRef(element);
        }
    }
}
