/*
 * Converts "marketingProductCatalogGroup" content into a marketing_store node. Its click opens the
 * same marketing start page as the marketing node, not a page specific to the group.
 */
using System;
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class MarketingProductCatalogGroupConverter : CommonConverter, ITreeNodeConverter
    {
        public MarketingProductCatalogGroupConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler)
            : base(optionHandler, treeNodeConverterService)
        { }

        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "marketingProductCatalogGroup";
        }

        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openMarketingStartPage()";
            node.NodeType = "marketing_store";
            // Source is rebuilt from the NodeID the base derived from NodeType and a numeric
            // ItemId, replacing any earlier Source.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
