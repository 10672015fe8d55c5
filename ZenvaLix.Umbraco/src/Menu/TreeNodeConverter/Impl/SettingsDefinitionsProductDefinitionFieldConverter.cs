/*
 * Converts entries of type "settingsDefinitionsProductDefinitionField", replacing the base
 * conversion's click script and node type. No Source is set here, so the Source stays as the base
 * conversion made it.
 */
using ZenvaLix.Tree;
using ZenvaLix.Umbraco.Menu.OptionHandlers;
using umbraco.cms.presentation.Trees;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsDefinitionsProductDefinitionFieldConverter : CommonConverter , ITreeNodeConverter
    {
        public SettingsDefinitionsProductDefinitionFieldConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsDefinitionsProductDefinitionField";
        }

        public XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // This takes a single unquoted argument: ItemId 11 yields
            // javascript:openProductDefinitionField(11). Unlike the dynamic field converter, it
            // passes no context ID.
            node.Action = string.Format("javascript:openProductDefinitionField({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productdefinition_field";

            return node;
        }
    }
}
