// Stands in for the RavenDB client's public interfaces that the code calls (Raven.Client,
// Raven.Client.Linq, Raven.Client.Connection, Raven.Client.Connection.Async, Raven.Client.Listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Commands;
using Raven.Abstractions.Data;
using Raven.Abstractions.Indexing;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Linq;

namespace Raven.Client
{
    public interface IDocumentStore : IDisposable
    {
        IDocumentStore Initialize();

        IDocumentSession OpenSession();

        /// <summary>
        /// Stores many documents at once; they are written when the operation is disposed.
        /// </summary>
        BulkInsertOperation BulkInsert(string database = null, BulkInsertOptions options = null);

        IDatabaseCommands DatabaseCommands { get; }
    }

    /// <summary>
    /// A unit of work: loaded and stored entities are written by SaveChanges.
    /// </summary>
    public interface IDocumentSession : IDisposable
    {
        IRavenQueryable<T> Query<T>();

        IRavenQueryable<T> Query<T>(string indexName);

        T Load<T>(string id);

        T Load<T>(ValueType id);

        T[] Load<T>(IEnumerable<string> ids);

        void Store(object entity);

        void Delete<T>(T entity);

        void SaveChanges();

        IAdvancedSessionOperations Advanced { get; }
    }

    public interface IAdvancedSessionOperations
    {
        /// <summary>
        /// Queues commands to run on the next SaveChanges.
        /// </summary>
        void Defer(params ICommandData[] commands);

        /// <summary>
        /// A document query over the documents of type T (see Client/LuceneQuery.cs).
        /// </summary>
        IDocumentQuery<T> LuceneQuery<T>(string indexName);
    }

    /// <summary>
    /// Handed to IRavenQueryable.Customize; the object passed is the query's DocumentQuery.
    /// </summary>
    public interface IDocumentQueryCustomization
    {
    }

    /// <summary>
    /// Builds the text part of a query: clauses joined by AndAlso/OrElse, grouped by subclauses.
    /// </summary>
    public interface IDocumentQuery<T> : IEnumerable<T>
    {
        IDocumentQuery<T> AndAlso();

        IDocumentQuery<T> OrElse();

        IDocumentQuery<T> OpenSubclause();

        IDocumentQuery<T> CloseSubclause();

        IDocumentQuery<T> WhereEquals(string fieldName, object value);

        IDocumentQuery<T> WhereBetweenOrEqual(string fieldName, object start, object end);
    }

    public static class LinqExtensions
    {
        /// <summary>
        /// Counts the facets listed in the facet setup document over the documents the query
        /// matches.
        /// </summary>
        public static FacetResults ToFacets<T>(this IQueryable<T> queryable, string facetSetupDoc)
        {
            var provider = queryable.Provider as Internal.IRavenQueryProvider;
            if (provider == null)
                throw new NotSupportedException("ToFacets can only be used on a query opened by a document session.");

            return provider.ToFacets(queryable.Expression, queryable.ElementType, facetSetupDoc);
        }
    }
}

namespace Raven.Client.Linq
{
    public interface IRavenQueryable<T> : IOrderedQueryable<T>
    {
        IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action);
    }
}

namespace Raven.Client.Connection
{
    public interface IDatabaseCommands
    {
        /// <summary>
        /// Stores the index definition under its name; fails when one exists and overwrite is false.
        /// </summary>
        string PutIndex(string name, IndexDefinition indexDef, bool overwrite = false);

        void DeleteIndex(string name);
    }
}

namespace Raven.Client.Connection.Async
{
    public interface IAsyncDatabaseCommands
    {
    }
}

namespace Raven.Client.Listeners
{
    public interface IDocumentQueryListener
    {
    }
}
