/*
 * Builds the catalog root node: after the shared conversion it takes a localized title, uses its
 * content type as id, opens the stores start page, is retyped as the catalog root and gets a
 * service URL.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class CatalogRootNodeConverter : CommonConverter, ITreeNodeConverter
    {
        public CatalogRootNodeConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "catalog";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Text = tree.GetLocalizedText("menu_productcatalog_root");
            // NodeID takes the content type, which is "catalog" for content this converter
            // supports, and Source below is built from it.
            node.NodeID = treeNodeContent.NodeType;
            node.Action = string.Format("javascript:openStoresStartPage();");
            node.NodeType = "Catalog_Root";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
