/*
 * Lazily builds one process-wide embedded RavenDB document store and retries when the data files
 * are still locked. Each attempt first tries an embedded store that also runs an HTTP server on
 * port 1337. If listening on that port fails, it falls back to a plain embedded store. A static
 * field and a lock make every instance share the single store once it has been built.
 */
using Raven.Client;
using ZenvaLix.Infrastructure.Logging;
using Raven.Client.Document;
using System;
using Raven.Client.Embedded;
using System.Threading;
using ZenvaLix.Infrastructure;
using Raven.Database.Server;

namespace ZenvaLix.RavenDB25.Search
{
    public class RavenDbStoreProvider : IRavenDbStoreProvider
    {
        protected static volatile IDocumentStore _store;
        protected static object _padLock = new object();
        private readonly ILoggingService _log;
        /// <summary>
        /// The field is static but set by every constructor call, so GetAccessLevel reads the value
        /// passed in the most recent construction.
        /// </summary>
        private static string _anonymousUserAccessMode;
        private readonly string _ravenDatabasePath;

        public RavenDbStoreProvider(ILoggingService loggingService, string anonymousUserAccessMode, string ravenDatabasePath)
        {
            _log = loggingService;
            _anonymousUserAccessMode = anonymousUserAccessMode;
            _ravenDatabasePath = ravenDatabasePath;
        }

        /// <summary>
        /// The check runs before the counter is incremented, so up to twelve attempts are made with
        /// eleven waits of ten seconds between them, about 110 seconds in all. Only an
        /// InvalidOperationException is retried, and any other exception ends the loop at once.
        /// </summary>
        private const int RetryLimit = 10;
        private const int RetryWaitPeriod = 10 * 1000; // 10 seconds

        //http://ravendb.net/docs/article-page/2.5/csharp/silverlight/embedded
        //http://ravendb.net/docs/2.5/server/embedded/production-embedded-mode--and-iis-configuration
        protected static readonly string _licenseString = "LICENSE_PLACEHOLDER";

        public virtual IDocumentStore GetStore()
        {
            if (_store == null)
            {
                lock (_padLock)
                {
                    int retryCount = 0;
                    // The loop ends as soon as an attempt assigns the store, and only an exception
                    // that escapes it can cut it short.
                    while (_store == null)
                    {
                        //this code added to deal with the issue of RavenDb not releasing files immediately after stopping.
                        //this will attempt a couple of retries until timeout is reached
                        try
                        {
                            SetupEmbeddedDocumentStore();
                        }
                        catch (InvalidOperationException)
                        {
                            if (retryCount > RetryLimit)
                                throw;

                            _log.Log<RavenDbStoreProvider>("Creating Raven store failed. Waiting before trying again.");
                            Thread.Sleep(RetryWaitPeriod);
                            retryCount++;
                        }
                    }
                }
            }

            return _store;
        }

        private void SetupEmbeddedDocumentStore()
        {
            _log.Log<RavenDbStoreProvider>("Starting creation of RavenDb embedded document store... Consider scaling out in production environments for increased performance and stability. https://docs.example/installing/run-ravendb-as-an-iis-application.html");
            try
            {
                // If listening on port 1337 is not possible for this process, the call or the
                // HTTP-server store throws an HttpListenerException. That exception leads to the
                // plain embedded store below.
                NonAdminHttp.EnsureCanListenToWhenInNonAdminContext(1337);
                _store = CreateEmbeddableDocumentStoreHttpServer(_ravenDatabasePath).Initialize();
                _log.Log<RavenDbStoreProvider>("RavenDb document store Initialized.");
            }
            catch (System.Net.HttpListenerException)
            {
                _log.Log<RavenDbStoreProvider>("HttpListenerException caught. Trying embedded store.");
                // An exception thrown inside this catch block is not caught or logged by the
                // general handler below, and it propagates straight to GetStore.
                _store = CreateEmbeddableDocumentStore(_ravenDatabasePath).Initialize();
                _log.Log<RavenDbStoreProvider>("Embedded RavenDb document store Initialized.");
            }
            catch (System.Exception ex)
            {
                // The exception is logged and then rethrown unchanged, so an
                // InvalidOperationException still reaches the retry loop in GetStore.
                _log.Log<RavenDbStoreProvider>(ex, "Exception caught while creating a document store. The type of the exception is :" + ex.GetType().FullName);
                throw;
            }
        }

        private static EmbeddableDocumentStore CreateEmbeddableDocumentStoreHttpServer(string ravenDatabasePath)
        {
            var store = new EmbeddableDocumentStore
            {
                DataDirectory = ravenDatabasePath,
                UseEmbeddedHttpServer = true,
            };

            store.Configuration.Settings.Add("Raven/License", _licenseString);
            store.Configuration.AnonymousUserAccessMode = GetAccessLevel();
            store.Configuration.Port = 1337;

            return store;
        }

        /// <summary>
        /// Parsing is case-sensitive, and a null or unrecognised string yields None. A numeric
        /// string such as "99" parses successfully, but IsDefined rejects it because that value has
        /// no named member, so the result is also None.
        /// </summary>
        private static AnonymousUserAccessMode GetAccessLevel()
        {
            var accessLevel = AnonymousUserAccessMode.None;

            if (!Enum.TryParse(_anonymousUserAccessMode, out accessLevel)
                || !Enum.IsDefined(typeof(AnonymousUserAccessMode), accessLevel))
                return AnonymousUserAccessMode.None;

            return accessLevel;
        }

        /// <summary>
        /// Builds the fallback store, which runs without an HTTP server and without the configured
        /// anonymous access mode or port.
        /// </summary>
        private static EmbeddableDocumentStore CreateEmbeddableDocumentStore(string ravenDatabasePath)
        {
            var embeddableDocumentStore = new EmbeddableDocumentStore
            {
                DataDirectory = ravenDatabasePath
            };

            embeddableDocumentStore.Configuration.Settings.Add("Raven/License", _licenseString);

            return embeddableDocumentStore;
        }
    }
}
