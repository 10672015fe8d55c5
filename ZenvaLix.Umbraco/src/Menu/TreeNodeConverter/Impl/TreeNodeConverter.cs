/*
 * Dispatches a tree entry to the first converter in an injected list whose Supports accepts it.
 * Because this class implements the same interface itself, callers can treat the whole list as one
 * converter.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class TreeNodeConverter : ITreeNodeConverter
    {
        /// <summary>
        /// List order decides which converter wins when more than one supports an entry.
        /// </summary>
        private readonly IList<ITreeNodeConverter> _treeNodeConverters;

        public TreeNodeConverter(IList<ITreeNodeConverter> treeNodeConverters)
        {
            _treeNodeConverters = treeNodeConverters;
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // With an empty list, this is false for every entry.
            return _treeNodeConverters.Any(x => x.Supports(treeNodeContent));
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            if (!Supports(treeNodeContent))
            {
                // This is thrown for any entry that no converter accepts, with the entry's
                // NodeType in the message.
                throw new System.NotSupportedException(string.Format("Node type {0} is not supported by any node converter", treeNodeContent.NodeType));
            }

            // Supports runs again on each candidate; after the check above, a match is expected
            // here.
            ITreeNodeConverter treeNodeConverter = _treeNodeConverters.FirstOrDefault(x => x.Supports(treeNodeContent));

            return treeNodeConverter.Convert(tree, node, treeNodeContent);
        }

    }
}
