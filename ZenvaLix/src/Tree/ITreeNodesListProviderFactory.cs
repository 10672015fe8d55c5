/*
 * Same GetNodes signature as the list provider, but with no Supports check.
 */
using System.Collections.Generic;

namespace ZenvaLix.Tree
{
    public interface ITreeNodesListProviderFactory
    {
        IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds);
    }
}
