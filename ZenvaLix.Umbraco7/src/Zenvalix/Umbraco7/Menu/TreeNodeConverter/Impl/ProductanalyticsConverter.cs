/*
 * Handles the product analytics item. After the base conversion, the node opens the analytics view
 * with no argument and gets a Source URL. NodeType keeps whatever the base conversion gave it.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class ProductanalyticsConverter : CommonConverter
    {
        public ProductanalyticsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {
        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            // Note the lowercase "analytics"; the comparison is case-sensitive, so
            // "productAnalytics" does not match.
            return treeNodeContent.NodeType == "productanalytics";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // No item id is passed, so every analytics node opens the same view.
            node.Action = "javascript:openProductAnalytics();";
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);

            return node;
        }
    }
}
