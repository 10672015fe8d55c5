/*
 * Builds the menu node for an entry whose NodeType is exactly "settingsDefinitionsDataTypeEnum",
 * setting an editor click script and a node type over the base conversion's result. No Source is
 * assigned here, so whatever the base conversion set stays.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDataTypeEnumConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDataTypeEnumConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            // The match is ordinal and case-sensitive; a null NodeType just returns false.
            return treeNodeContent.NodeType == "settingsDefinitionsDataTypeEnum";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Example: ItemId 4 gives javascript:openDataTypeEnum(4), with the value unquoted.
            node.Action = string.Format("javascript:openDataTypeEnum({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_datatype_enum";

            return node;
        }
    }
}
