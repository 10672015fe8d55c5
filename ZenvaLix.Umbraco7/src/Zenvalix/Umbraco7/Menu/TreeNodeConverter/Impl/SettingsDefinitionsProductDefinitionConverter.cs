/*
 * Converts one product definition item. After the base conversion, the node gets an action opening
 * that definition, a node type, and a Source URL derived from the base NodeID.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionConverter : CommonConverter
    {
        public SettingsDefinitionsProductDefinitionConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact match; the "Field" and plural "Definitions" variants are handled by sibling
            // converters.
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinition";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 6 gives javascript:openProductDefinition(6).
            node.Action = string.Format("javascript:openProductDefinition({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productdefinition";
            // Uses the NodeID from the base conversion.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
