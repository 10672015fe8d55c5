/*
 * Wraps a RavenDB document store in the repository interface. Every read, save and delete opens
 * its own short-lived session from the provider's store and disposes it before returning, so no
 * session or change tracking is shared between calls. Single saves and deletes commit with
 * SaveChanges inside their session, while SaveMany switches to a bulk insert for two or more
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Client;
using Raven.Client.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions;

namespace ZenvaLix.Search.RavenDB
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
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            return session.Query<T>();
        }
    }

    public IQueryable<T> Select<T>(string index)
    {
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            return session.Query<T>(index);
        }
    }

    public T Get<T>(object id) where T : class
    {
        // A non-string id such as the integer 42 becomes null here, so the guard rejects it before
        // it reaches Load.
        var documentId = id as string;
        Guard.Against.Null(documentId, "RavenDB only supports strings for ids. Please make sure you pass in a string for id.");

        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            return session.Load<T>(documentId);
        }
    }

    public IEnumerable<T> Get<T>(IEnumerable<string> ids)
    {
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            return session.Load<T>(ids);
        }
    }

    public void SaveMany<T>(IEnumerable<T> documents) where T : class
    {
        // Materialises the sequence once so the emptiness check, count and loop below don't
        // enumerate the caller's sequence again; an existing list is used as is.
        IList<T> documentList = documents as IList<T> ?? documents.ToList();

        Guard.Against.NullArgument(documentList);

        if (!documentList.Any())
            return;

        //Short-circuit for optimization
        if (documentList.Count() == 1)
        {
            Save(documentList.First());
            return;
        }

        // With two or more documents, for example three, all are streamed through one bulk insert,
        // and the inserts are flushed when the using block disposes the operation.
        using (var bulkInsert = _ravenDbStoreProvider.GetStore().BulkInsert(options: new Raven.Abstractions.Data.BulkInsertOptions { CheckForUpdates = true, CheckReferencesInIndexes = true}))
        {
            foreach (T document in documentList)
            {
                bulkInsert.Store(document);
            }
        }
    }

    public void Save<T>(T document) where T : class
    {
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            session.Store(document);
            session.SaveChanges();
        }
    }

    public void Delete<T>(IEnumerable<T> documents) where T : class
    {
        foreach (var document in documents)
        {
            Delete(document);
        }
    }

    public void Delete<T>(IEnumerable<object> ids)
    {
        // Covariance lets an IEnumerable<string> arrive as IEnumerable<object> and pass this cast;
        // a sequence of any other element type, such as a List<object>, yields null and the guard
        // throws.
        var searchIds = ids as IEnumerable<string>;
        Guard.Against.Null(searchIds, "ids must be in the form of IEnumerable<string>.");
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            foreach (string id in searchIds)
            {
                // Each id only queues a delete command; nothing is sent until the single
                // SaveChanges below, which commits all the deletions together.
                session.Advanced.Defer(new Raven.Abstractions.Commands.ICommandData[]
                                           {
                                               new Raven.Abstractions.Commands.DeleteCommandData(){Key = id}
                                           });
            }
            session.SaveChanges();
        }
    }

    public void Delete<T>(T document) where T : class
    {
        using (IDocumentSession session = _ravenDbStoreProvider.GetStore().OpenSession())
        {
            // Store attaches the instance to this new session, which Delete needs because it only
            // removes entities the session is tracking.
            session.Store(document);
            session.Delete(document);
            session.SaveChanges();
        }
    }
}
}
