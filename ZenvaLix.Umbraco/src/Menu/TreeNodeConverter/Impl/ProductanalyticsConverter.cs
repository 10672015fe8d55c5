/*
 * Converts "productanalytics" content, matched case-sensitively, into a node that opens product
 * analytics. The node type stays the content's own NodeType, as set by the base.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class ProductanalyticsConverter : CommonConverter, ITreeNodeConverter
    {
        public ProductanalyticsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return (treeNodeContent.NodeType == "productanalytics");
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openProductAnalytics();";
            // Source is recomputed even when the base already set one, so it always follows the
            // current NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
