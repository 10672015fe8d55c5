/*
 * Copies a tree node's fields one to one into a NodeItem without any Umbraco lookup. Unlike the
 * content converter, it keeps the node's own NodeType and sets no Url.
 */
using ZenvaLix.Tree;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Umbraco7.Content
{
    public class Umbraco7ImageNodeConverter : ITreeNodeContentToTreeNodeConverter
    {
        public NodeItem Convert(ITreeNodeContent node)
        {
           return CreateNodeFromItem(node);
        }

        private NodeItem CreateNodeFromItem(ITreeNodeContent node)
        {
            return new NodeItem
            {
                Id = node.ItemId,
                Name = node.Name,
                NodeType = node.NodeType,
                Icon = node.Icon,
                HasChildren = node.HasChildren,
                AutoLoad = node.AutoLoad,
                DimNode = false
            };
        }
    }
}
