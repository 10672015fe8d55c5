/*
 * Converts entries of type "settingsDefinitionsDynamicDefinition". The base conversion fills the
 * node; then the click script opens the definition by ItemId, the node type is fixed and Source is
 * set from the node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDynamicDefinitionConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Any other NodeType string, including one that differs only in case, does not match
            // here.
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinition";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Example: ItemId 9 yields javascript:openDefinition(9), and the value is not quoted.
            node.Action = string.Format("javascript:openDefinition({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_definition";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
