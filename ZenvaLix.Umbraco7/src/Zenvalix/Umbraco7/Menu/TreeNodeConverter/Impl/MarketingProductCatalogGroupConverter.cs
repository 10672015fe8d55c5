/*
 * Converts marketingProductCatalogGroup content into a tree node: the shared conversion runs, then
 * the node opens the marketing start page, is retyped "marketing_store" and gets a service URL
 * from its id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class MarketingProductCatalogGroupConverter : CommonConverter
    {
        public MarketingProductCatalogGroupConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "marketingProductCatalogGroup";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openMarketingStartPage()";
            node.NodeType = "marketing_store";
            // Source is set unconditionally here, replacing any value the base left.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
