/*
 * Builds the root node for entries of type "settingsEmailTypes", giving the base conversion's node
 * the default-page click script, a fixed root node type and a Source URL derived from its node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsEmailTypesConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsEmailTypesConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // This is an exact, case-sensitive match; "settingsEmailType", without the final s, is
            // handled by its own converter.
            return treeNodeContent.NodeType == "settingsEmailTypes";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openDefaultPage()";

            node.NodeType = "settings_orders_emails_types_root";

            // This is computed after base.Convert, from its NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
