/*
 * Builds the root node for entries of type "settingsOrdersOrderNumbers": after the base
 * conversion, the node gets the default-page click script, a fixed root node type and a Source URL
 * from its node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsOrdersOrderNumbersConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsOrdersOrderNumbersConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // The match is ordinal and case-sensitive; a null NodeType returns false.
            return treeNodeContent.NodeType == "settingsOrdersOrderNumbers";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            node.NodeType = "settings_orders_ordernumbersseries_root";

            // This is built after base.Convert, so it uses the final NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
