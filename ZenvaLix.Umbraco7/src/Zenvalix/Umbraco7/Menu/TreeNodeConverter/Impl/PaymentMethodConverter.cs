/*
 * Builds the tree node for a single payment method. After the base conversion, Convert points the
 * click action at that method's item id and sets a leaf-style node type. No Source is assigned
 * here.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class PaymentMethodConverter : CommonConverter, ITreeNodeConverter
    {
        public PaymentMethodConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact, case-sensitive match on "paymentMethod"; any other value, or null, is
            // rejected.
            return treeNodeContent.NodeType == "paymentMethod";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // The id is inserted unquoted, so ItemId 12 gives javascript:openPaymentMethod(12).
            node.Action = string.Format("javascript:openPaymentMethod({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_paymentmethods_paymentmethod";

            return node;
        }
    }
}
