/*
 * Extends the RavenDB document query so the query text built up so far can be wrapped in
 * parentheses. A later clause can then join it as one grouped expression. Both constructors only
 * pass their arguments to the base query.
 */
using Raven.Client;
using Raven.Client.Connection;
using Raven.Client.Connection.Async;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Listeners;

namespace ZenvaLix.Search.RavenDB
{
    public class CustomDocumentQuery<T> : DocumentQuery<T>
    {
        public CustomDocumentQuery(InMemoryDocumentSessionOperations session, IDatabaseCommands databaseCommands, IAsyncDatabaseCommands asyncDatabaseCommands, string indexName, string[] fieldsToFetch, string[] projectionFields, IDocumentQueryListener[] queryListeners, bool isMapReduce) : base(session, databaseCommands, asyncDatabaseCommands, indexName, fieldsToFetch, projectionFields, queryListeners, isMapReduce)
        {
        }

        public CustomDocumentQuery(DocumentQuery<T> other) : base(other)
        {
        }

        public void EncloseQueryInSubClause()
        {         
            // An empty query is left alone, because wrapping it would produce an empty "()" group.
            if (queryText.Length == 0)
            {
                return;
            }

            // For example, "Name:a OR Name:b" becomes "(Name:a OR Name:b)". Each call adds one
            // more level of nesting.
            queryText.Insert(0, "(");
            queryText.Append(")");
        }
    }
}
