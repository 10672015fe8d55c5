/*
 * Converts shippingMethod tree content into an Umbraco tree node whose click action opens that
 * shipping method by item id. It sets no Source of its own, only the action and node type, after
 * the base conversion.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class ShippingMethodConverter : CommonConverter
    {
        public ShippingMethodConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // A null NodeType gives false here, because Equals is called on the literal.
            return "shippingMethod".Equals(treeNodeContent.NodeType);
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // The id is inserted as written; item id 7 gives javascript:openShippingMethod(7).
            node.Action = $"javascript:openShippingMethod({treeNodeContent.ItemId})";
            node.NodeType = "settings_orders__shippingmethods_shippingmethod";

            return node;
        }
    }
}
