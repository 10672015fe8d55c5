/*
 * Try-pattern converter from a node option and the node's ids to a web IOptionItem, reporting
 * success as bool.
 */
using System;
using ZenvaLix.Web;

namespace ZenvaLix.Tree
{
    public interface ITreeNodeOptionToOptionItemConverter
    {
        bool TryConvert(ITreeNodeOption option, String itemId,
            string itemContextId, out IOptionItem optionItem);
    }
}
