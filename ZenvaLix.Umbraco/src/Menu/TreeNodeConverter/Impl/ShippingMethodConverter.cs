/*
 * Converts entries of type "shippingMethod" into a node whose click script opens the shipping
 * method by ItemId and whose node type is fixed. No Source is set, so it stays as the base
 * conversion left it.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class ShippingMethodConverter : CommonConverter , ITreeNodeConverter
    {
        public ShippingMethodConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "shippingMethod";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId 15 gives javascript:openShippingMethod(15), with the value unquoted.
            node.Action = string.Format("javascript:openShippingMethod({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders__shippingmethods_shippingmethod";

            return node;
        }
    }
}
