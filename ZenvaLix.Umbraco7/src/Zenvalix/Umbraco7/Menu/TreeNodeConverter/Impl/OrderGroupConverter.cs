/*
 * Converts order group content into a tree node: after the shared conversion the action opens the
 * group by item id, the type becomes "order_group", and Source is rebuilt from the node id.
 */
using umbraco.cms.presentation.Trees;
using ZenvaLix.Tree;
using ZenvaLix.Umbraco7.Menu.OptionHandlers;

namespace ZenvaLix.Umbraco7.Menu.TreeNodeConverter.Impl
{
    public class OrderGroupConverter : CommonConverter, ITreeNodeConverter
    {
        public OrderGroupConverter(IOptionHandler optionHandler, ITreeNodeConverterService treeNodeConverterService) : base(optionHandler, treeNodeConverterService)
        {

        }

        public override bool Supports(ITreeNodeContent treeNodeContent)
        {
            return treeNodeContent.NodeType == "orderGroup";
        }

        public override XmlTreeNode Convert(UmbracoTree tree, XmlTreeNode node, ITreeNodeContent treeNodeContent)
        {
            node = base.Convert(tree, node, treeNodeContent);

            // ItemId "4" gives "javascript:openGroup(4);".
            node.Action = string.Format("javascript:openGroup({0});", treeNodeContent.ItemId);
            node.NodeType = "order_group";
            // Source is rebuilt after the retype; NodeID is still the one the base set from
            // ItemId.
            node.Source = tree.GetVersionSafeTreeServiceUrl(node.NodeID);
            return node;
        }
    }
}
