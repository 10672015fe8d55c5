/*
 * Converts data type enum content into a tree node: the shared conversion runs, then the action
 * opens the enum by item id and the type becomes "settings_definitions_datatype_enum". Source
 * stays as the base set it.
 */
using umbraco;
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDataTypeEnumConverter : CommonConverter
    {
        public SettingsDefinitionsDataTypeEnumConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDataTypeEnum";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted as given, so "2" gives "javascript:openDataTypeEnum(2)". A
            // non-numeric ItemId also leaves NodeID as the base received it.
            node.Action = string.Format("javascript:openDataTypeEnum({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_definitions_datatype_enum";
            return node;
        }
    }
}
