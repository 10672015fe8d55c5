/*
 * Merges a source element's children into a target. Unmatched children are appended, and matched
 * ones go to the merger chosen for them, which in the generic case recurses down the tree.
 */
using System.Linq;
using System.Xml.Linq;

namespace ZenvaLix.Umbraco.Installer
{
    internal class GenericElementMerger : IElementMerger
    {
        public void Merge(XElement target, XElement source)
        {
            var elementComparer = new ElementEqualityComparer();
            var elementMergeProvider = new ElementMergerProvider();

            
            foreach (var sourceChild in source.Elements())
            {
                if (!target.Elements().Contains(sourceChild, elementComparer))
                {
                    // Adding a child that still belongs to the source copies it, and later source
                    // children can then match that copy.
                    target.Add(sourceChild);
                    continue;
                }


                // Every matching target child is merged, not just the first; with e as x, a match
                // must carry all of the source child's attributes.
                var targetChildCollection = target.Elements().Where(e => elementComparer.Equals(e, sourceChild)).ToList();

                foreach (var targetChild in targetChildCollection)
                {
                    var merger = elementMergeProvider.GetMerger(sourceChild);
                    merger.Merge(targetChild, sourceChild);
                }
            }
        }

       
    }
}
