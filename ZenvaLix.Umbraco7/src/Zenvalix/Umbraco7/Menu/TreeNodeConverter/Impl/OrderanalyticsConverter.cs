/*
 * Converts order analytics content into a tree node: after the shared conversion the action opens
 * the order analytics page and Source is rebuilt from the node id. The type stays as the base
 * copied it.
 */
using umbraco.cms.businesslogic;
using umbraco.cms.presentation;
using umbraco.cms.presentation.Trees;
using umbraco.interfaces;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class OrderanalyticsConverter : CommonConverter
    {
        public OrderanalyticsConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orderanalytics";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);
            node.Action = "javascript:openOrderAnalytics()";
            // Source is set unconditionally, unlike the base, which fills Source only when it is
            // empty.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
