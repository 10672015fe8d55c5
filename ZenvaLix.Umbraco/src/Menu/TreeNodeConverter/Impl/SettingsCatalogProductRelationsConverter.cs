/*
 * Converts "settingsCatalogProductRelations" content into the product relation types root node,
 * typed settings_catalog_productrelationtypes_root. The node opens the default page and rebuilds
 * Source from the id CommonConverter derived.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class SettingsCatalogProductRelationsConverter : CommonConverter, ITreeNodeConverter
    {
        public SettingsCatalogProductRelationsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "settingsCatalogProductRelations";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // The fixed default page replaces any content-page action the base built from the
            // content's Action path.
            node.Action = "javascript:openDefaultPage()";
            node.NodeType = "settings_catalog_productrelationtypes_root";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
