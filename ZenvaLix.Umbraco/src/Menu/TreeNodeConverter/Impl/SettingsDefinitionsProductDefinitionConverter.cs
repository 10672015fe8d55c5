/*
 * Converts entries of type "settingsDefinitionsProductDefinition". The base conversion builds the
 * node, which then gets a click script that opens the product definition by ItemId, a catalog node
 * type and a Source URL built from its node ID.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsProductDefinitionConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinition";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted raw, so ItemId 3 gives javascript:openProductDefinition(3).
            node.Action = string.Format("javascript:openProductDefinition({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productdefinition";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
