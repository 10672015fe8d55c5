/*
 * Builds the root node for entries of type "settingsOrdersPaymentMethods". Once the base
 * conversion has run, it sets the default-page click script, a fixed node type and a Source URL
 * from the node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersPaymentMethodsConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsOrdersPaymentMethodsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsOrdersPaymentMethods";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // The prefix here is settings_order_, in the singular, unlike the settings_orders_
            // types beside it.
            node.NodeType = "settings_order_paymentmethods_root";

            // This depends on the NodeID left by base.Convert.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
