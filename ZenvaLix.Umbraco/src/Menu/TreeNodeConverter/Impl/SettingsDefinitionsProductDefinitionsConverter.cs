/*
 * Builds the node for entries of type "settingsDefinitionsProductDefinitions". The base conversion
 * runs first, and its node then gets a parameterless graph-opening click script, a fixed node type
 * and a Source URL from its node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionsConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsProductDefinitionsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinitions";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Unlike the other container converters, this one opens a graph view rather than
            // openDefaultPage.
            node.Action = "javascript:openProductDefinitionsGraph()";
            node.NodeType = "settings_definitions_product";
            // This must follow base.Convert, which supplies the NodeID used here.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
