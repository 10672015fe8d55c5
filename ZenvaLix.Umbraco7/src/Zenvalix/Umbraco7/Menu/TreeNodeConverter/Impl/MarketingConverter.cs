/*
 * Converts the marketing root content into a tree node: after the shared conversion it opens the
 * marketing start page, fixes the type as "marketing" and rebuilds its service URL from the node
 * id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class MarketingConverter : CommonConverter, ITreeNodeConverter
    {
        /// <summary>
        /// The parameters come in the reverse order of the base constructor and are swapped when
        /// passed on.
        /// </summary>
        public MarketingConverter(ITreeNodeConverterService treeNodeConverterService, IOptionHandler optionHandler) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "marketing";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openMarketingStartPage()";
            node.NodeType = "marketing";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
