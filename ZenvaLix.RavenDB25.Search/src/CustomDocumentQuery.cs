/*
 * Extends the RavenDB document query with one operation, which wraps the Lucene query text built
 * so far in parentheses. Clauses added afterwards then combine with that earlier text as a single
 * group.
 */
using System.Linq.Expressions;

using Raven.Client.Connection;
using Raven.Client.Connection.Async;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Listeners;
using Raven.Client.Linq;

namespace ZenvaLix.RavenDB25.Search
{
	public class CustomDocumentQuery<T> : DocumentQuery<T>
	{
		public CustomDocumentQuery(InMemoryDocumentSessionOperations session, IDatabaseCommands databaseCommands,
			IAsyncDatabaseCommands asyncDatabaseCommands, string indexName,
			string[] fieldsToFetch, string[] projectionFields, IDocumentQueryListener[] queryListeners,
			bool isMapReduce)
			: base(session, databaseCommands, asyncDatabaseCommands, indexName, fieldsToFetch, projectionFields, queryListeners,
				isMapReduce)
		{

		}

		public CustomDocumentQuery(DocumentQuery<T> other)
            : base(other)
		{
		}

		public void EncloseQueryInSubClause()
		{
			// An empty query stays empty, because wrapping it would produce "()". For example, "A
			// OR B" becomes "(A OR B)", so an AND clause appended later applies to both terms.
			if (queryText.Length == 0)
				return;
			queryText.Insert(0, "(");
			queryText.Append(")");
		}

	}
}
