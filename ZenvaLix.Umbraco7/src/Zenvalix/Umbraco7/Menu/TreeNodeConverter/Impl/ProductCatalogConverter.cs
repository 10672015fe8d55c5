/*
 * Handles product catalog items. Convert runs the base conversion, then sets the click action, the
 * URL the tree loads children from, and the node type. Each assignment replaces whatever the base
 * had put there.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class ProductCatalogConverter : CommonConverter
    {
        public ProductCatalogConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "productCatalog";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // For example, ItemId 3 yields javascript:openProductCatalog(3).
            node.Action = string.Format("javascript:openProductCatalog({0})", treeNodeContent.ItemId);
            // The URL is built from the NodeID the base conversion left, because this converter
            // never replaces NodeID.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "product_catalog";

            return node;
        }
    }
}
