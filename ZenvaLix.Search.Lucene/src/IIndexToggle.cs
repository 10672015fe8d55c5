using System;
using ZenvaLix.Search.Lucene.Indexers;

namespace ZenvaLix.Search.Lucene
{
    /// <summary>
    /// Lucene indexes are keps in two Directory per index.
    /// One for the actual index, and one for the 
    /// Index swapping provide a safe way to fully 
    /// rebuild the index on a side without breaking
    /// the current inde which is used.
    /// </summary>
    public interface IIndexToggle
    {
        /// <summary>
        /// Perform the tasks defined in the action then toogle between IndexA and IndexB.
        /// </summary>
        /// <param name="action"></param>
        void WriteAndToggle(Action<IndexWriterFactory> action);

        /// <summary>
        /// Perform the tasks defined in the action on the non current side.
        /// </summary>
        /// <param name="action">Action to perform.</param>
        void Write(Action<IndexWriterFactory> action);
    }
}
