/*
 * Builds the payment methods root node. It opens the default page, carries a root node type, and
 * gets a Source URL so the tree can load what lies beneath it.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersPaymentMethodsConverter : CommonConverter

    {
        public SettingsOrdersPaymentMethodsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Plural form; the single payment method type "paymentMethod" is handled by its own
            // converter.
            return treeNodeContent.NodeType == "settingsOrdersPaymentMethods";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_order_paymentmethods_root";
            // Derived from the NodeID the base conversion set.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
