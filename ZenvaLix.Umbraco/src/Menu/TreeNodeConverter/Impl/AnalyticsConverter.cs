/*
 * Converts content with NodeType "analytics" into a tree node that opens the analytics start page.
 * CommonConverter fills the shared fields first, and then this class pins a fixed node id.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class AnalyticsConverter : CommonConverter, ITreeNodeConverter
    {
        public AnalyticsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "analytics";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The fixed id "Analytics" replaces any id the base derived from ItemId, so Source is
            // rebuilt after it; swapping these lines would build Source from the old id.
            node.NodeID = "Analytics";
            node.Action = "javascript:openAnalyticsStartPage()";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
