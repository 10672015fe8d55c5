/*
 * Combines a list of node converters into one. It supports content if any converter does, and
 * Convert hands the work to the first supporting converter in list order, so list order settles
 * which converter wins on overlap. The list is stored as passed in.
 */
using System.Collections.Generic;
using System.Linq;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class TreeNodeConverter : ITreeNodeConverter
    {
        private readonly IList<ITreeNodeConverter> _treeNodeConverters;

        public TreeNodeConverter(IList<ITreeNodeConverter> treeNodeConverters)
        {
            _treeNodeConverters = treeNodeConverters;
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return _treeNodeConverters.Any(x => x.Supports(treeNodeContent));
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            if (!Supports(treeNodeContent))
            {
                // Content that no converter supports fails here with NotSupportedException naming
                // its node type.
                throw new System.NotSupportedException(string.Format("Node type {0} is not supported by any node converter",
                    treeNodeContent.NodeType));
            }

            // After the check above this cannot be null; the chosen converter's result is returned
            // unchanged.
            return _treeNodeConverters.FirstOrDefault(x => x.Supports(treeNodeContent))
                .Convert(tree, node, treeNodeContent);
        }
    }
}
