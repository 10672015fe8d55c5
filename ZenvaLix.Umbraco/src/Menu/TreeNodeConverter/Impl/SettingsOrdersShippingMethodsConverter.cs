/*
 * Builds the root node for entries of type "settingsOrdersShippingMethods": the base conversion's
 * node gets the default-page click script, a fixed root node type and a Source URL from its node
 * ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersShippingMethodsConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsOrdersShippingMethodsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsOrdersShippingMethods";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            // The double underscore is part of the value as written; the per-method type in
            // ShippingMethodConverter has one too.
            node.NodeType = "settings__orders_shippingmethods_root";

            // This uses the NodeID from base.Convert.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
