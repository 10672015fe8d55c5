/*
 * Converts tree node content into the NodeItem view model, copying its fields one for one. The
 * icon is localized through ResourceManager, and DimNode is always false.
 */
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Tree;
using ZenvaLix.Web;
using ZenvaLix.Web.Models;

namespace ZenvaLix.Umbraco7.Content
{
    public class Umbraco7ImageNodeConverter : ITreeNodeContentToTreeNodeConverter
    {
        /// <summary>
        /// Property-injected and marked mandatory, because CreateNodeFromItem dereferences it for
        /// every node.
        /// </summary>
        [Mandatory]
        public IResourceManager ResourceManager { get; set; }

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
                    Icon = ResourceManager.GetLocalizedIcon(node.Icon),
                    HasChildren = node.HasChildren,
                    AutoLoad = node.AutoLoad,
                    DimNode = false,
                    ChildrenCount = node.ChildrenCount
                };
        }
    }
}
