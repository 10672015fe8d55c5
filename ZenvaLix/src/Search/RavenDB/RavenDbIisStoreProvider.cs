/*
 * Lazily creates a single document store and reuses it, built from the Url and DatabaseName set on
 * the provider. The store and its lock are static, so every instance returns the store made by
 * whichever instance got there first. Url and DatabaseName must be set before that first call to
 * GetStore.
 */
using Raven.Client;
using Raven.Client.Document;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Search.RavenDB
{
    public class RavenDbIisStoreProvider : IRavenDbStoreProvider
    {
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Volatile, so a store assigned under the lock is seen fully by threads that read it
        /// without the lock.
        /// </summary>
        protected static volatile IDocumentStore _store;

        public string DatabaseName { get; set; }
        public string Url { get; set; }

        public RavenDbIisStoreProvider(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public IDocumentStore GetStore()
        {
            if (_store == null)
            {
                // The second null check inside the lock stops two threads that both saw null from
                // building two stores.
                lock (_padLock)
                {
                    if (_store == null)
                    {
                        SetupDocumentStore();
                    }
                }
            }
            return _store;
        }

        protected static object _padLock = new object();

        /// <summary>
        /// Subclasses may override this, but they must assign _store, or GetStore returns null.
        /// </summary>
        protected virtual void SetupDocumentStore()
        {
            _store = new DocumentStore
            {
                Url = Url,
                DefaultDatabase = DatabaseName
            }.Initialize();
        }
    }
}
