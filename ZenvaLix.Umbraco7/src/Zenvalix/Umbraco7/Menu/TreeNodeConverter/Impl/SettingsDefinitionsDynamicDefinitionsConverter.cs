/*
 * Handles a dynamic definition type item. After the base conversion, the node opens the
 * definitions graph for its item id, is typed as a definition type node, and gets a Source URL for
 * loading its contents.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionsConverter : CommonConverter
    {
        public SettingsDefinitionsDynamicDefinitionsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Plural form; the field type "settingsDefinitionsDynamicDefinitionField" is matched
            // elsewhere, not here.
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinitions";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 8 gives javascript:openDefinitionsGraphWithId(8).
            node.Action = string.Format("javascript:openDefinitionsGraphWithId({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_definitionType";
            // Built from the NodeID the base conversion left, since this converter does not
            // replace it.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);


            return node;
        }
    }
}
