/*
 * Converts a dynamic definition field item into a node whose click passes both the field's item id
 * and its context id. No Source is set after the base conversion.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsDynamicDefinitionFieldConverter : CommonConverter
    {
        public SettingsDefinitionsDynamicDefinitionFieldConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact match; the plural definitions type is handled by a separate converter.
            return treeNodeContent.NodeType == "settingsDefinitionsDynamicDefinitionField";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // Both values are inserted unquoted and in this order, so ItemId 5 with ItemContextId
            // 2 gives javascript:openDefinitionField(5, 2).
            node.Action = string.Format("javascript:openDefinitionField({0}, {1})", treeNodeContent.ItemId,
                treeNodeContent.ItemContextId);
            node.NodeType = "settings_definitions_field";

            return node;
        }
    }
}
