/*
 * Turns a product definition field into a node whose click opens the field by item id. Unlike the
 * dynamic definition field, only the item id is passed, and no Source is set.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionFieldConverter : CommonConverter
    {
        public SettingsDefinitionsProductDefinitionFieldConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Exact, case-sensitive match on the field type.
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinitionField";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 11 gives javascript:openProductDefinitionField(11).
            node.Action = string.Format("javascript:openProductDefinitionField({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productdefinition_field";

            return node;
        }
    }
}
