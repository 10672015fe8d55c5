/*
 * Turns analytics content into a tree node: the shared conversion runs first, then the node gets a
 * fixed id, a script action that opens the analytics start page, and a service URL built from that
 * id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class AnalyticsConverter : CommonConverter, ITreeNodeConverter
    {
        public AnalyticsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "analytics";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.NodeID = "Analytics";
            node.Action = "javascript:openAnalyticsStartPage()";
            // Source is rebuilt after NodeID changes, because any Source the base set was built
            // from the earlier id.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
