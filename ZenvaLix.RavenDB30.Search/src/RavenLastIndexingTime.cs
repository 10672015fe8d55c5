/*
 * Keeps the time of the last indexing run in a single RavenDB document loaded by the numeric id 1.
 * Reading returns 1 January 1900 when that document does not exist. Updating loads the document or
 * creates a new one, sets the time, and saves it in the same session.
 */
using System;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.RavenDB30.Search
{
    public class RavenLastIndexingTime : ILastIndexingTime
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;
        
        public RavenLastIndexingTime(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public DateTime LastIndexingTime()
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                var indexingTime = session.Load<LastIndexingTime>(1);

                return indexingTime == null ? new DateTime(1900, 1, 1) : indexingTime.LastIndexTime;
            }
        }

        public void UpdateLastIndexingTime(DateTime lastUpdateTime)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                var indexingTime = session.Load<LastIndexingTime>(1) ?? new LastIndexingTime();
                indexingTime.LastIndexTime = lastUpdateTime;
                
                session.Store(indexingTime);
                session.SaveChanges();
            }
        }
    }
}
