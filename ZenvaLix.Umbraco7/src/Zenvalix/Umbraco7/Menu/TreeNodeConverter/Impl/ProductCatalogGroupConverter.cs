/*
 * Maps product catalog group items to a node whose click opens the group by item id. The node also
 * gets a Source URL so the tree can fetch what lies beneath it.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class ProductCatalogGroupConverter : CommonConverter
    {
        public ProductCatalogGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "productCatalogGroup";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // This action ends with a semicolon; ItemId 7 gives
            // javascript:openProductCatalogGroup(7);.
            node.Action = string.Format("javascript:openProductCatalogGroup({0});", treeNodeContent.ItemId);
            // Depends on the NodeID set by the base conversion, which is left unchanged here.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            node.NodeType = "product_catalog_group";
            return node;
        }
    }
}
