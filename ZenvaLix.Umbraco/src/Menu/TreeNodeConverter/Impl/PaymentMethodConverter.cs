/*
 * Converts "paymentMethod" content into a settings_orders_paymentmethods_paymentmethod node that
 * opens the payment method by item id. Source stays as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class PaymentMethodConverter : CommonConverter, ITreeNodeConverter
    {
        public PaymentMethodConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "paymentMethod";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 6 gives "javascript:openPaymentMethod(6)".
            node.Action = string.Format("javascript:openPaymentMethod({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_orders_paymentmethods_paymentmethod";
            return node;
        }
    }
}
