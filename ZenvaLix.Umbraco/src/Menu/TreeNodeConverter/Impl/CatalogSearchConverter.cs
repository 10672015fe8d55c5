/*
 * Converts "catalogSearch" content into a node that carries the localized order search label and
 * opens the product catalog search. Node type and Source stay as CommonConverter left them.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class CatalogSearchConverter : CommonConverter, ITreeNodeConverter
    {
        public CatalogSearchConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }
        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "catalogSearch";
        }
        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Text = tree.GetLocalizedText("menu_order_search");
            // The fixed -1 argument is formatted in, giving
            // "javascript:openProductCatalogSearch(-1);".
            node.Action = string.Format("javascript:openProductCatalogSearch({0});", -1);
            return node;
        }
    }
}
