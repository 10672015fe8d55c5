/*
 * Turns an order-search tree item into a backend tree node. Supports accepts the item by its node
 * type. Convert runs the base conversion first and then replaces the click action and node type.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class OrdersSearchConverter : CommonConverter, ITreeNodeConverter
    {
        public OrdersSearchConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // This is an exact, case-sensitive match, so "OrdersSearch" or a null node type is
            // rejected. A null treeNodeContent throws before any comparison is made.
            return treeNodeContent.NodeType == "ordersSearch";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // The literal -1 is concatenated into the script, so every such node gets
            // javascript:openSearch(-1); whatever its item id.
            node.Action = "javascript:openSearch(" + (-1) + ");";
            node.NodeType = "order_search";

            return node;
        }
    }
}
