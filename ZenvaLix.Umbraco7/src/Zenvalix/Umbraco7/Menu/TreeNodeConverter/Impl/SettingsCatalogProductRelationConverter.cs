/*
 * Converts a single product relation type item into a node whose click opens that relation type by
 * item id. Only Action and NodeType change after the base conversion.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogProductRelationConverter : CommonConverter
    {
        public SettingsCatalogProductRelationConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Singular "Relation"; the plural form is a separate node kind, and the exact match
            // keeps them apart.
            return treeNodeContent.NodeType == "settingsCatalogProductRelation";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 9 gives javascript:openProductRelationType(9).
            node.Action = string.Format("javascript:openProductRelationType({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productrelationtype";

            return node;
        }
    }
}
