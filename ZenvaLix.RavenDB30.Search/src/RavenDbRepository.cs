/*
 * Implements the repository over RavenDB, opening a new session from the shared store for each
 * call and disposing it before returning. Reads load documents by id or build queries, and writes
 * store or delete and then call SaveChanges at once. SaveMany switches to a bulk insert for two or
 * more documents. Ids must be strings throughout.
 */
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Commands;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.RavenDB30.Search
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
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                return session.Query<T>();
            }
        }

        public IQueryable<T> Select<T>(string index)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                return session.Query<T>(index);
            }
        }

        public T Get<T>(object id) where T : class
        {
            // Any non-string id, such as a boxed int, becomes null through the as cast and reaches
            // the guard as null.
            var key = id as string;
            Guard.Against.Null(key, "RavenDB only supports strings for ids. Please make sure you pass in a string for id.");
            
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                return session.Load<T>(key);
            }
        }

        public IEnumerable<T> Get<T>(IEnumerable<string> ids)
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                return session.Load<T>(ids);
            }
        }

        public void SaveMany<T>(IEnumerable<T> documents) where T : class
        {
            // A list is used as it is; any other sequence is copied once, so it is not enumerated
            // again by Any, Count and the loop.
            var documentList = documents as IList<T> ?? documents.ToList();

            Guard.Against.NullArgument(documentList);

            if (!documentList.Any())
            {
                return;
            }
            // A single document goes through Save in an ordinary session; two or more take the
            // bulk insert path.
            if (documentList.Count() == 1)
            {
                Save(documentList[0]);
            }
            else
            {
                var options = new BulkInsertOptions();
                // Documents whose ids already exist are overwritten instead of failing the insert.
                options.OverwriteExisting = true;
                options.CheckReferencesInIndexes = true;
                // Disposing the bulk insert at the end of the using block completes the operation
                // for everything stored in the loop.
                using (var bulkInsert = _ravenDbStoreProvider.GetStore().BulkInsert(options: options))
                {
                    foreach (T document in documentList)
                    {
                        bulkInsert.Store(document);
                    }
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


        /// <summary>
        /// Each document is deleted in its own session with its own SaveChanges round trip.
        /// </summary>
        public void Delete<T>(IEnumerable<T> documents) where T : class
        {
            foreach (var document in documents)
            {
                Delete(document);
            }
        }

        public void Delete<T>(IEnumerable<object> ids)
        {
            // The sequence must itself be a string sequence: a List<string> passed as
            // IEnumerable<object> casts fine, but a List<object> holding strings gives null.
            var stringIds = ids as IEnumerable<string>;
            Guard.Against.Null(stringIds, "ids must be in the form of IEnumerable<string>.");

            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                foreach (var stringId in stringIds)
                {
                    // Deletes are deferred by key, so no document is loaded first, and all of them
                    // go out in the single SaveChanges below.
                    session.Advanced.Defer(new DeleteCommandData {Key = stringId});
                }
                session.SaveChanges();
            }
        }

        public void Delete<T>(T document) where T : class
        {
            using (var session = _ravenDbStoreProvider.GetStore().OpenSession())
            {
                session.Delete(document);
                session.SaveChanges();
            }
        }
    }
}
