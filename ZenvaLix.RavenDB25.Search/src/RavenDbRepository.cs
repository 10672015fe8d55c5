/*
 * Implements the generic repository on RavenDB, taking the store from the injected provider.
 * Reads, saves and deletes each open their own short session and commit or materialise before
 * disposing it. The Select overloads are the exception, since they return live queries on sessions
 * they leave open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Commands;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.RavenDB25.Search
{
    public class RavenDbRepository : IRepository
    {
        private readonly IRavenDbStoreProvider _ravenDbStoreProvider;

        public RavenDbRepository(IRavenDbStoreProvider ravenDbStoreProvider)
        {
            _ravenDbStoreProvider = ravenDbStoreProvider;
        }

        public IQueryable<T> Select<T>() where T : class
        {
            // The session stays open so the deferred query can run when it is enumerated.
            var session = _ravenDbStoreProvider.GetStore().OpenSession();
            return session.Query<T>();
        }

        public IQueryable<T> Select<T>(string index)
        {
            // As in Select<T>(), the session stays open for the deferred query.
            var session = _ravenDbStoreProvider.GetStore().OpenSession();
            return session.Query<T>(index);
        }

        public T Get<T>(object id) where T : class
        {
            // Ids are converted with a cast and not a conversion, so a non-string id such as an
            // int becomes null and the guard rejects it.
            var guid = id as string;
            Guard.Against.Null(guid, "RavenDB only supports strings for ids. Please make sure you pass in a string for id.");
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                return session.Load<T>(guid);
            }
        }

        public IEnumerable<T> Get<T>(IEnumerable<string> ids)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // The session is disposed when this method returns, so the loaded documents are
                // not tracked afterwards and later changes to them are not saved.
                return session.Load<T>(ids);
            }
        }

        public void SaveMany<T>(IEnumerable<T> documents) where T : class
        {
            // An existing IList is used as it stands; any other sequence is enumerated once into a
            // list. A null argument makes ToList throw before the guard runs.
            var list = documents as IList<T> ?? documents.ToList();
            Guard.Against.NullArgument(list);

            if (!list.Any())
                return;

            // A single document goes through Save and an ordinary session, while two or more use
            // the bulk insert below. For example, a list of three documents takes the bulk path.
            if (list.Count() == 1)
            {
                Save(list[0]);
                return;
            }

            var store = _ravenDbStoreProvider.GetStore();
            // CheckForUpdates lets the bulk insert overwrite documents that already exist. The
            // documents are sent as each Store call runs, and disposing the operation at the end
            // of the using block completes it.
            using (
                var bulkInsert = store.BulkInsert(null, new BulkInsertOptions()
                {
                    CheckForUpdates = true,
                    CheckReferencesInIndexes = true
                }))
            {
                foreach (T document in list)
                {
                    bulkInsert.Store(document);
                }
            }
        }

        public void Save<T>(T document) where T : class
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                session.Store(document);
                session.SaveChanges();
            }
        }

        public void Delete<T>(IEnumerable<T> documents) where T : class
        {
            foreach (var document in documents)
            {
                // Each document is deleted in its own session with its own SaveChanges, so a
                // failure partway through leaves the earlier deletions committed.
                Delete(document);
            }
        }

        public void Delete<T>(IEnumerable<object> ids)
        {
            // The cast only succeeds when the runtime sequence holds strings, such as a List of
            // string. A List of object fails the cast even if every item in it is a string.
            var s = ids as IEnumerable<String>;
            Guard.Against.Null(s, "ids must be in the form of IEnumerable<string>.");

            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                foreach (var id in s)
                {
                    // Each deletion is deferred as a raw delete command on the key, so no document
                    // is loaded. All of the deletions are sent together by the single SaveChanges
                    // call.
                    session.Advanced.Defer(new DeleteCommandData() { Key = id });
                }

                session.SaveChanges();
            }
        }

        public void Delete<T>(T document) where T : class
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                // The document is stored first so that the session tracks it, because the session
                // can only delete an entity it tracks.
                session.Store(document);
                session.Delete(document);
                session.SaveChanges();
            }
        }
    }
}
