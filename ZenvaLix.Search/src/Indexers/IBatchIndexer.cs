/*
 * Calls an action with an index writer and lists of T for the given ids.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Search.Indexers
{
    public interface IBatchIndexer
    {
        void IndexInBatches<T>(Action<IIndexWriter, List<T>> indexAction,
            IEnumerable<Guid> ids);
    }
}
