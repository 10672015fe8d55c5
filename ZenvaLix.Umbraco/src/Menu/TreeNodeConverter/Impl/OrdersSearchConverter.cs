/*
 * Converts "ordersSearch" content into an order_search node that opens the order search. Source
 * stays as CommonConverter left it.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class OrdersSearchConverter : CommonConverter, ITreeNodeConverter
    {
        public OrdersSearchConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "ordersSearch";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The constant -1 is formatted in, giving "javascript:openSearch(-1);".
            node.Action = string.Format("javascript:openSearch({0});", -1);
            node.NodeType = "order_search";
            return node;
        }
    }
}
