/*
 * Converts data type content in the definitions settings into a tree node: after the shared
 * conversion the action opens the data type by item id, the type is set to
 * "settings_definitions_datatype" and Source is rebuilt.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDataTypeConverter : CommonConverter
    {
        public SettingsDefinitionsDataTypeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDataType";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted as given, so "6" gives "javascript:uc_openDataType(6)".
            node.Action = string.Format("javascript:uc_openDataType({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_datatype";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
