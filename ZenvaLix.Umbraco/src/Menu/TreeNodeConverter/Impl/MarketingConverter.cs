/*
 * Converts "marketing" content into a marketing node that opens the marketing start page. Its
 * constructor takes the converter service before the option handler.
 */
using ZenvaLix.Tree;
using umbraco.cms.presentation.Trees;
using ZenvaLix.Umbraco.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco.Menu.TreeNodeConverter.Impl
{
    public class MarketingConverter : CommonConverter, ITreeNodeConverter
    {
        public MarketingConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler)
            :base(optionHandler, treeNodeConverterService)
        {}

        public new bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "marketing";
        }

        public new XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openMarketingStartPage()";
            node.NodeType = "marketing";
            // Source is rebuilt from NodeID unconditionally, overwriting any Source the base kept
            // from the incoming node.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
