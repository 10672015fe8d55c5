/*
 * Builds the shipping methods root node. After the base conversion, it opens the default page,
 * gets a root node type, and gets a Source URL from the base NodeID.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersShippingMethodsConverter : CommonConverter
    {
        public SettingsOrdersShippingMethodsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact, case-sensitive match on the plural type.
            return treeNodeContent.NodeType == "settingsOrdersShippingMethods";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings__orders_shippingmethods_root";
            // Uses the base NodeID, since this converter does not replace it.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
