/*
 * Sends a node-list request to the first registered provider whose Supports accepts the node type.
 * List order therefore decides which provider wins when two accept the same type. An unmatched
 * type yields an empty list instead of an exception.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Tree.Impl;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class TreeNodesListProviderFactory : ITreeNodesListProviderFactory
    {
        private readonly IList<ITreeNodesListProvider> _treeNodesListProviders;

        public TreeNodesListProviderFactory(IList<ITreeNodesListProvider> treeNodesListProviders)
        {
            _treeNodesListProviders = treeNodesListProviders;
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Supports is called on the providers in list order until one matches, so a
            // repository-backed check runs on every request that reaches it.
            var selected = _treeNodesListProviders.FirstOrDefault(x => x.Supports(nodeType));
            if (selected == null)
            {
                return new List<ITreeNodeContent>();
            }
            
            return selected.GetNodes(nodeType, nodeIds);
        }
    }
}
