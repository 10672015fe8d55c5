/*
 * Subclasses the RavenDB DocumentQuery to reach its protected query text, so the whole query built
 * so far can be wrapped in parentheses before further clauses are appended.
 */
using System.Linq;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Connection.Async;
using Raven.Client.Connection;
using Raven.Client.Listeners;

namespace ZenvaLix.RavenDB30.Search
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
			// With no query text there is nothing to group, so nothing is added.
			if (this.queryText.Length == 0)
			{
				return;
			}
			this.queryText.Insert(0, "(");
			this.queryText.Append(")");
		}
	}
}
