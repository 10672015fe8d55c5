/*
 * Converts "productCatalogGroup" content into a product_catalog_group node that opens the group by
 * item id. Source is rebuilt from the id CommonConverter derived.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class ProductCatalogGroupConverter : CommonConverter, ITreeNodeConverter
    {
        public ProductCatalogGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "productCatalogGroup";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 10 gives
            // "javascript:openProductCatalogGroup(10);".
            node.Action = string.Format("javascript:openProductCatalogGroup({0});", treeNodeContent.ItemId);
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "product_catalog_group";
            return node;
        }
    }
}
