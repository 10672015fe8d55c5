/*
 * Lazily creates one RavenDB document store and hands the same store to every caller. The store
 * lives in a static field shared by all instances, and GetStore builds it under a lock with
 * retries. Setup first tries an embedded store with an HTTP server on port 1337, falling back to a
 * plain embedded store when the HTTP listener can't be opened. The database path comes from the
 * instance whose GetStore call creates the store, while the access mode comes from the most
 * recently constructed instance, because that field is static.
 */
using System;
using System.Net;
using System.Threading;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Embedded;
using Raven.Database.Config;
using Raven.Database.Server;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Search.RavenDB
{
    public  class RavenDbStoreProvider : IRavenDbStoreProvider
    {
        /// <summary>
        /// Shared by all instances; volatile so the unlocked null check in GetStore sees a store
        /// published by another thread.
        /// </summary>
        protected static volatile IDocumentStore _store;
        protected static object _padLock = new object();

        const int RetryLimit = 10;
        const int RetryWaitPeriod = 10000;
        readonly ILoggingService _log;

        static string _anonymousUserAccessMode;
        readonly string _ravenDatabasePath;
        protected static readonly string _licenseString = "YOUR_RAVENDB_LICENSE";

        public RavenDbStoreProvider(ILoggingService loggingService, string anonymousUserAccessMode, string ravenDatabasePath)
        {
            _log = loggingService;
            _anonymousUserAccessMode = anonymousUserAccessMode;
            _ravenDatabasePath = ravenDatabasePath;
        }

        public virtual IDocumentStore GetStore()
        {
            if (_store == null)
            {
                lock (_padLock)
                {
                    // Retry trace: a failure while retries is 0 to 10 is logged, waits 10 seconds
                    // and tries again, so the twelfth consecutive InvalidOperationException is
                    // rethrown after eleven waits, about 110 seconds. Any other exception type
                    // leaves the loop at once.
                    int retries = 0;
                    // Rechecked under the lock so a thread that was waiting on the lock reuses the
                    // store another thread has just built.
                    while (_store == null)
                        try
                        {
                            SetupEmbeddedDocumentStore();
                        }
                        catch (InvalidOperationException)
                        {
                            // logging of this exception is done inside the SetupEmbeddedDocumentStore
                            // causing the creation of this exception. There is no need to log it twice.
                            if (retries > RetryLimit)
                                throw;
                            
                            _log.Log<RavenDbStoreProvider>("Creating Raven store failed. Waiting before trying again.");
                            Thread.Sleep(RetryWaitPeriod); //We wait because on tail RavenDB checks if catalogs exist taking away the resource from the first thread.
                            retries++;
                        }
                }
            }
          
            return _store;
        }

        void SetupEmbeddedDocumentStore()
        {
            _log.Log<RavenDbStoreProvider>("Starting creation of RavenDb document store...");

            try
            {
                // Checks that port 1337 can be listened on without admin rights. It must match the
                // port set in CreateEmbeddableDocumentStoreHttpServer, and an
                // HttpListenerException from here or from Initialize selects the fallback below.
                NonAdminHttp.EnsureCanListenToWhenInNonAdminContext(1337, false);
                var documentStore = CreateEmbeddableDocumentStoreHttpServer(_ravenDatabasePath);

                _store = documentStore.Initialize();

                _log.Log<RavenDbStoreProvider>("RavenDb document store Initialized.");
            }
            catch (HttpListenerException)
            {
                //Fallback to embedded documentstore if http listener cannot be opened
                _log.Log<RavenDbStoreProvider>("HttpListenerException caught. Trying embedded store.");
                
                // Exceptions thrown by this fallback are not caught by the catch clause below, so
                // they reach GetStore without being logged here.
                var documentStore = CreateEmbeddableDocumentStore(_ravenDatabasePath);
                _store = documentStore.Initialize();
                
                _log.Log<RavenDbStoreProvider>("Embedded RavenDb document store Initialized.");
            }
            catch (Exception e)
            {
                _log.Log<RavenDbStoreProvider>(e, "Exception caught while creating a document store. The type of the exception is :" + e.GetType().FullName);

                // Rethrown after logging so that GetStore can retry an InvalidOperationException
                // and let other types propagate.
                throw;
            }
        }

        static EmbeddableDocumentStore CreateEmbeddableDocumentStoreHttpServer(string ravenDatabasePath)
        {
            EmbeddableDocumentStore store = new EmbeddableDocumentStore
                                                {
                                                    DataDirectory = ravenDatabasePath,
                                                    UseEmbeddedHttpServer = true,
                                                };

            store.Configuration.Settings.Add("Raven/License", _licenseString);
            store.Configuration.AnonymousUserAccessMode = GetAccessLevel();
            store.Configuration.Port = 1337;

            return store;
        }

        static AnonymousUserAccessMode GetAccessLevel()
        {
            AnonymousUserAccessMode accessLevel = AnonymousUserAccessMode.None;

            // Enum.TryParse is case-sensitive here, so "Get" parses, but "get", null or any
            // unknown name falls back to None.
            if (Enum.TryParse(_anonymousUserAccessMode, out accessLevel))
            {
                return accessLevel;
            }

            return AnonymousUserAccessMode.None;
        }

        static EmbeddableDocumentStore CreateEmbeddableDocumentStore(string ravenDatabasePath)
        {
            EmbeddableDocumentStore store = new EmbeddableDocumentStore
            {
                DataDirectory = ravenDatabasePath,
            };

            store.Configuration.Settings.Add("Raven/License", _licenseString);
            return store;
        }
    }
}
