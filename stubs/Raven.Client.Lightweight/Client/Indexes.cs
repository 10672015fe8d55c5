// Stands in for the RavenDB client's Raven.Client.Indexes.AbstractIndexCreationTask: an index
// described in code (its map, field indexing and suggestion fields). The in-process store queries
// documents directly, so the description is only held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Raven.Abstractions.Indexing;

namespace Raven.Client.Indexes
{
    public abstract class AbstractIndexCreationTask<TDocument>
    {
        protected AbstractIndexCreationTask()
        {
            Indexes = new Dictionary<Expression<Func<TDocument, object>>, FieldIndexing>();
            Suggestions = new List<Expression<Func<TDocument, object>>>();
        }

        protected Expression<Func<IEnumerable<TDocument>, IEnumerable>> Map { get; set; }

        protected IDictionary<Expression<Func<TDocument, object>>, FieldIndexing> Indexes { get; set; }

        protected IList<Expression<Func<TDocument, object>>> Suggestions { get; private set; }

        protected void Suggestion(Expression<Func<TDocument, object>> field)
        {
            Suggestions.Add(field);
        }
    }
}
