/*
 * Builds the catalog search node from the shared conversion, replacing its title with a localized
 * text and its action with a product catalog search call.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class CatalogSearchConverter : CommonConverter, ITreeNodeConverter
    {
        public CatalogSearchConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "catalogSearch";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Text = tree.GetLocalizedText("menu_order_search");
            // The fixed -1 gives "javascript:openProductCatalogSearch(-1);". NodeID and Source
            // stay as the base set them.
            node.Action = string.Format("javascript:openProductCatalogSearch({0});", -1);
            return node;
        }
    }
}
