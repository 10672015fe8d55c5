/*
 * Stores a single timestamp in one document with id 1, using a new session from the shared store
 * for each call. Reads fall back to a fixed date when no document exists. Updates load the
 * document, or create it if missing, then save it.
 */
using System;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Search.RavenDB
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
                var result = session.Load<LastIndexingTime>(1);
                if (result == null)
                    return new DateTime(1900, 1, 1);

                return result.LastIndexTime;
            }
        }

        public void UpdateLastIndexingTime(DateTime lastUpdateTime)
        {
            using (var session =
                _ravenDbStoreProvider.GetStore().OpenSession())
            {
                var result = session.Load<LastIndexingTime>(1);
                if (result == null)
                    result = new LastIndexingTime();

                result.LastIndexTime = lastUpdateTime;

                session.Store(result);
                // Nothing is written until SaveChanges runs, and the session is disposed after
                // this block.
                session.SaveChanges();
            }
        }

    }
}
