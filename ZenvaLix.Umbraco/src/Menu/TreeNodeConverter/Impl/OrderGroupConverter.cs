/*
 * Converts "orderGroup" content into an order_group node that opens the group by item id. Source
 * is rebuilt from the id CommonConverter derived.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class OrderGroupConverter : CommonConverter, ITreeNodeConverter
    {
        public OrderGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orderGroup";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 9 gives "javascript:openGroup(9);".
            node.Action = string.Format("javascript:openGroup({0});", treeNodeContent.ItemId);
            node.NodeType = "order_group";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
