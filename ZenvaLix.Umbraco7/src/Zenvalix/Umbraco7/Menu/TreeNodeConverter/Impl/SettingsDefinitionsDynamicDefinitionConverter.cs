/*
 * Converts dynamic definition content into a tree node: after the shared conversion the action
 * opens the definition by item id, the type becomes "settings_definitions_definition", and Source
 * is rebuilt from the node id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionConverter : CommonConverter
    {
        public SettingsDefinitionsDynamicDefinitionConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinition";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId "9" gives "javascript:openDefinition(9)".
            node.Action = string.Format("javascript:openDefinition({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_definition";

            // Source is set unconditionally, replacing any Source the base filled in.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
