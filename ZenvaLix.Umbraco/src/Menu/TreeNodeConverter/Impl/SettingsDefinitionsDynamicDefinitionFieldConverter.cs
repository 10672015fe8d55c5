/*
 * Converts entries of type "settingsDefinitionsDynamicDefinitionField" by running the base
 * conversion and then setting a two-argument click script and a node type. No Source is assigned
 * here.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionFieldConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsDynamicDefinitionFieldConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinitionField";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // Both values go in unquoted, the field ID first and then the context ID: ItemId 5
            // with ItemContextId 2 gives javascript:openDefinitionField(5, 2).
            node.Action = string.Format("javascript:openDefinitionField({0}, {1})", treeNodeContent.ItemId, treeNodeContent.ItemContextId);
            node.NodeType = "settings_definitions_field";

            return node;
        }
    }
}
