/*
 * Builds the container node for entries of type "settingsDefinitionsDynamicDefinitions". After the
 * base conversion it sets a parameterless default-page click script, a fixed node type and a
 * Source URL derived from the node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionsConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDynamicDefinitionsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinitions";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The script takes no ID, so every node of this type opens the same page.
            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_definitions_definitionType";
            // This uses the NodeID as returned from base.Convert, so it must come after that call.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
