/*
 * Handles the product definitions item. After the base conversion, the node opens the product
 * definitions graph with no id, is given its node type, and gets a Source URL for the items
 * beneath it.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionsConverter: CommonConverter
    {
        public SettingsDefinitionsProductDefinitionsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Plural form; the singular definition type does not match here.
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinitions";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            node.Action = "javascript:openProductDefinitionsGraph()";
            node.NodeType = "settings_definitions_product";
            // Built from the NodeID set by the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
