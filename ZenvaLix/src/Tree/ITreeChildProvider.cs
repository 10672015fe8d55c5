/*
 * Lists the child node contents of a node identified by its type and id strings.
 */
using System.Collections.Generic;

namespace ZenvaLix.Tree
{
    public interface ITreeChildProvider
    {
        IList<ITreeNodeContent> GetChildren(string nodeType, string id);
    }
}
