/*
 * Converts "productCatalog" content into a product_catalog node that opens the catalog by item id.
 * Source is rebuilt from the id the base derived.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class ProductCatalogConverter : CommonConverter, ITreeNodeConverter
    {
        public ProductCatalogConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService)
            : base(optionHandler, treeNodeConverterService) { }

        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "productCatalog";
        }

        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            // ItemId is inserted unquoted, so an id of 1 gives "javascript:openProductCatalog(1)".
            node.Action = string.Format("javascript:openProductCatalog({0})", treeNodeContent.ItemId);
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "product_catalog";
            return node;
        }
    }
}
