/*
 * Converts "settingsCatalogProductRelation" content into a product relation type node that opens
 * the type by item id. Source is left as CommonConverter set it.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogProductRelationConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsCatalogProductRelationConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsCatalogProductRelation";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 8 gives
            // "javascript:openProductRelationType(8)".
            node.Action = string.Format("javascript:openProductRelationType({0})", treeNodeContent.ItemId);
            node.NodeType = "settings_catalog_productrelationtype";
            
            return node;
        }
    }
}
