/*
 * Lazily builds one RavenDB document store per process from the Url, DatabaseName and ApiKey
 * settings and returns that same store to every caller. The store lives in a static volatile field
 * behind double-checked locking, so the settings of whichever instance first calls GetStore decide
 * the store for all instances.
 */
using Raven.Client;
using Raven.Client.Document;

namespace ZenvaLix.RavenDB30.Search
{
    public class RavenDbIisStoreProvider : IRavenDbStoreProvider
    {
        protected static volatile IDocumentStore _store;
        protected static object _padLock = new object();

        public string DatabaseName { get; set; }
        public string Url { get; set; }
        public string ApiKey { get; set; }

        public IDocumentStore GetStore()
        {
            if (_store == null)
            {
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

        protected virtual void SetupDocumentStore()
        {
            var documentStore = new DocumentStore
            {
                Url = Url,
                DefaultDatabase = DatabaseName
            };

            // A null or empty key leaves the store's ApiKey at its default.
            if (!string.IsNullOrEmpty(ApiKey))
                documentStore.ApiKey = ApiKey;

            _store = documentStore.Initialize();
        }
    }
}
