/*
 * Builds the catalog root node. It takes the shared fields from CommonConverter, then replaces the
 * text with a localized label, sets the id and node type to fixed values, and makes the click open
 * the stores start page.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CatalogRootNodeConverter : CommonConverter, ITreeNodeConverter
    {
        public CatalogRootNodeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "catalog";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Text = tree.GetLocalizedText("menu_productcatalog_root");
            // Supports matched only NodeType "catalog", so the id is always "catalog" here,
            // replacing any id the base built from ItemId; Source below is derived from it.
            node.NodeID = treeNodeContent.NodeType;
            node.Action = string.Format("javascript:openStoresStartPage();");
            node.NodeType = "Catalog_Root";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
