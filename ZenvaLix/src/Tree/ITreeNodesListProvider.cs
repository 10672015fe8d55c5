/*
 * Fetches node contents for a list of ids of one type; Supports tells which types it handles.
 */
using System.Collections.Generic;

namespace ZenvaLix.Tree
{
    public interface ITreeNodesListProvider
    {
        bool Supports(string nodeType);
        IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds);
    }
}
