/*
 * Declares reading and updating a last-indexing timestamp.
 */
using System;

namespace ZenvaLix.Search.Indexers
{
    public interface ILastIndexingTime
    {
        DateTime LastIndexingTime();
        void UpdateLastIndexingTime(DateTime lastUpdateTime);
    }
}
