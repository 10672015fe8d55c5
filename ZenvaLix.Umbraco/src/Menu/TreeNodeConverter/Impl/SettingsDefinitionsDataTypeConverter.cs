/*
 * Builds the menu node for an entry whose NodeType is exactly "settingsDefinitionsDataType". The
 * shared base conversion runs first, and the node it returns is then given this entry's click
 * script, node type and child-loading URL.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDataTypeConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDataTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDataType";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId goes in unquoted, so an ItemId of 12 yields javascript:uc_openDataType(12).
            node.Action = string.Format("javascript:uc_openDataType({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_datatype";
            // This runs after the base call, so the URL is built from the node ID the base
            // conversion left in place.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
