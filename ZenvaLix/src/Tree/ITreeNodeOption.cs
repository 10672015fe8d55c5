/*
 * Pairs an option type string with the display name of one node option.
 */
using System;

namespace ZenvaLix.Tree
{
    public interface ITreeNodeOption
    {
        string OptionType { get; }
        String DisplayName { get; }
    }
}
