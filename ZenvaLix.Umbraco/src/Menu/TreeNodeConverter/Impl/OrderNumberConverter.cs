/*
 * Converts "orderNumber" content into a settings_orders_ordernumbersseries_ordernumberserie node
 * that opens the order number series by item id. Source stays as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class OrderNumberConverter : CommonConverter, ITreeNodeConverter
    {
        public OrderNumberConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orderNumber";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 2 gives "javascript:openOrderNumber(2)".
            node.Action = string.Format("javascript:openOrderNumber({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_ordernumbersseries_ordernumberserie";
            return node;
        }
    }
}
