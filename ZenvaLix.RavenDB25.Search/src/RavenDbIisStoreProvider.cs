/*
 * Lazily creates one initialised RavenDB DocumentStore that connects to a server by Url and
 * DatabaseName, and hands the same store to every caller.
 */
using Raven.Client;
using Raven.Client.Document;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.RavenDB25.Search
{
    public class RavenDbIisStoreProvider : IRavenDbStoreProvider
    {
        public string DatabaseName { get; set; }
        public string Url { get; set; }
        public string ApiKey { get; set; }

        /// <summary>
        /// The field is static, so every instance shares the first store built. Url, DatabaseName
        /// and ApiKey must be set before the first GetStore call, and later changes to them have no
        /// effect. Marking the field volatile lets the unlocked null check see the stored
        /// reference.
        /// </summary>
        protected static volatile IDocumentStore _store;
        protected static object _padLock = new object();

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
            var store = new DocumentStore
            {
                Url = Url,
                DefaultDatabase = DatabaseName
            };

            // A null or empty ApiKey leaves the store without an API key.
            if (!string.IsNullOrEmpty(ApiKey))
            {
                store.ApiKey = ApiKey;
            }

            _store = store.Initialize();
        }
    }
}
