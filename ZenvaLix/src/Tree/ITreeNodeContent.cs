/*
 * Describes one tree node's data and options; only ItemGuid and SortOrder have setters, so they
 * are the only members callers can change through this interface.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Tree
{
    public interface ITreeNodeContent
    {
        string NodeType { get; }
        String ItemId { get; }
        /// <summary>
        /// Nullable, so a node may carry no Guid.
        /// </summary>
        Guid? ItemGuid { get; set; }
        string ItemContextId { get; }
        int SortOrder { get; set; }
        String Name { get; }
        String Icon { get; }
        bool HasChildren { get; }
        bool AutoLoad { get; }
        bool DimNode { get; }
        IList<ITreeNodeOption> Options { get; }
        String Action { get; }
    }
}
