/*
 * Builds the orders root node: the shared conversion runs, then the node gets the fixed id
 * "Orders", an action that opens the orders start page, and a service URL built from that id.
 */
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class OrdersConverter : CommonConverter, ITreeNodeConverter
    {
        public OrdersConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orders";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The fixed id replaces any id the base derived from ItemId, so Source must be rebuilt
            // afterwards from "Orders".
            node.NodeID = "Orders";
            node.Action = string.Format("javascript:openOrdersStartPage();");            
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
