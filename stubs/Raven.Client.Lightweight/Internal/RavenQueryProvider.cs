// Part of the RavenDB client stand-in: the LINQ side of session queries. A query is run when it is
// enumerated, on the documents stored at that time: the document query text set through Customize
// filters the stored JSON, the documents are read back into objects and the LINQ expression runs on
// them with LINQ to Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Client.Document;
using Raven.Client.Linq;

namespace Raven.Client.Internal
{
    internal interface IRavenQueryProvider : IQueryProvider
    {
        IRavenQueryProvider With(Action<IDocumentQueryCustomization> customization);

        FacetResults ToFacets(Expression expression, Type elementType, string facetSetupDoc);
    }

    /// <summary>
    /// Marks the root queryable of a session query, whatever session made it.
    /// </summary>
    internal interface IRavenQueryRoot
    {
    }

    internal class RavenQueryProvider<T> : IRavenQueryProvider
    {
        readonly InMemoryDocumentSessionOperations _session;
        readonly string _indexName;
        readonly IList<Action<IDocumentQueryCustomization>> _customizations;

        public RavenQueryProvider(InMemoryDocumentSessionOperations session, string indexName, IList<Action<IDocumentQueryCustomization>> customizations)
        {
            _session = session;
            _indexName = indexName;
            _customizations = customizations;
        }

        public IRavenQueryable<T> Root()
        {
            return new RavenQueryable<T>(this, null);
        }

        public IRavenQueryProvider With(Action<IDocumentQueryCustomization> customization)
        {
            return new RavenQueryProvider<T>(_session, _indexName, new List<Action<IDocumentQueryCustomization>>(_customizations) { customization });
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new RavenQueryable<TElement>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = ElementTypeOf(expression.Type);
            return (IQueryable)Activator.CreateInstance(typeof(RavenQueryable<>).MakeGenericType(elementType), this, expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            Dictionary<object, JObject> documents;
            var rewritten = Bind(expression, out documents);
            // The whole expression, including Where, OrderBy and Take, runs here with LINQ to
            // Objects, so this stub accepts any method that LINQ to Objects does, unlike RavenDB's
            // provider, which rejects an expression it cannot turn into an index query.
            return ((IQueryProvider)new EnumerableQuery<T>(Enumerable.Empty<T>())).Execute<TResult>(rewritten);
        }

        public object Execute(Expression expression)
        {
            Dictionary<object, JObject> documents;
            var rewritten = Bind(expression, out documents);
            return ((IQueryProvider)new EnumerableQuery<T>(Enumerable.Empty<T>())).Execute(rewritten);
        }

        internal IEnumerable<TElement> Enumerate<TElement>(Expression expression)
        {
            Dictionary<object, JObject> documents;
            return new EnumerableQuery<TElement>(Bind(expression, out documents));
        }

        public FacetResults ToFacets(Expression expression, Type elementType, string facetSetupDoc)
        {
            var stored = _session.Database.Get(facetSetupDoc);
            if (stored == null)
                throw new InvalidOperationException("Could not find facet document " + facetSetupDoc);
            var setup = (FacetSetup)stored.ToObject(typeof(FacetSetup));

            Dictionary<object, JObject> documents;
            var rewritten = Bind(expression, out documents);
            var results = (IEnumerable)Activator.CreateInstance(typeof(EnumerableQuery<>).MakeGenericType(elementType), rewritten);

            var matched = new List<JToken>();
            foreach (var result in results)
            {
                JObject document;
                if (result != null && documents.TryGetValue(result, out document))
                    matched.Add(document);
                else if (result != null)
                    matched.Add(JToken.FromObject(result, InMemoryDatabase.Serializer));
            }

            return FacetCalculator.Calculate(setup, matched);
        }

        /// <summary>
        /// Reads the matching documents and puts them in place of the query's root.
        /// </summary>
        Expression Bind(Expression expression, out Dictionary<object, JObject> documents)
        {
            var query = new DocumentQuery<T>(_session, _session.DatabaseCommands, null, _indexName, null, null, null, false);
            foreach (var customization in _customizations)
            {
                customization(query);
            }
            var test = QueryText.Parse(query.QueryText);

            documents = new Dictionary<object, JObject>(ReferenceComparer.Instance);
            var items = new List<T>();
            // Every stored document of T that passes the query text is read, with no page size,
            // unlike RavenDB, which returns at most 128 results for a query that sets no Take.
            foreach (var stored in _session.Database.Collection(typeof(T)))
            {
                if (test != null && !test(stored.Data))
                    continue;
                var item = (T)stored.ToObject(typeof(T));
                items.Add(item);
                if (item != null && !documents.ContainsKey(item))
                    documents.Add(item, stored.Data);
            }

            var data = Expression.Constant(new EnumerableQuery<T>(items), typeof(IQueryable<T>));
            return new RootReplacer(data).Visit(expression);
        }

        static Type ElementTypeOf(Type sequenceType)
        {
            var enumerable = sequenceType.IsGenericType && sequenceType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? sequenceType
                : sequenceType.GetInterfaces().First(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable.GetGenericArguments()[0];
        }

        class RootReplacer : ExpressionVisitor
        {
            readonly ConstantExpression _data;

            public RootReplacer(ConstantExpression data)
            {
                _data = data;
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (node.Value is IRavenQueryRoot && node.Type == _data.Type)
                    return _data;
                return base.VisitConstant(node);
            }
        }
    }

    internal class RavenQueryable<T> : IRavenQueryable<T>, IRavenQueryRoot
    {
        readonly IRavenQueryProvider _provider;
        readonly Expression _expression;

        public RavenQueryable(IRavenQueryProvider provider, Expression expression)
        {
            _provider = provider;
            _expression = expression ?? Expression.Constant(this, typeof(IQueryable<T>));
        }

        public Expression Expression { get { return _expression; } }

        public Type ElementType { get { return typeof(T); } }

        public IQueryProvider Provider { get { return _provider; } }

        public IRavenQueryable<T> Customize(Action<IDocumentQueryCustomization> action)
        {
            return new RavenQueryable<T>(_provider.With(action), _expression);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)_provider.Execute<IEnumerable<T>>(_expression)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }

    internal static class FacetCalculator
    {
        public static FacetResults Calculate(FacetSetup setup, IList<JToken> documents)
        {
            var results = new FacetResults();
            foreach (var facet in setup.Facets)
            {
                var result = new FacetResult();
                if (facet.Mode == FacetMode.Ranges)
                {
                    foreach (var rangeText in facet.Ranges ?? new List<string>())
                    {
                        var range = RangeTerm.Parse(rangeText);
                        result.Values.Add(new FacetValue
                        {
                            Range = rangeText,
                            Hits = documents.Count(d => FieldReader.Values(d, facet.Name).Any(range.Matches))
                        });
                    }
                }
                else
                {
                    var hits = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    foreach (var document in documents)
                    {
                        var terms = FieldReader.Values(document, facet.Name).Select(FieldReader.Term)
                            .Distinct(StringComparer.OrdinalIgnoreCase);
                        foreach (var term in terms)
                        {
                            int count;
                            hits.TryGetValue(term, out count);
                            hits[term] = count + 1;
                        }
                    }
                    foreach (var hit in hits.OrderBy(x => x.Key, StringComparer.Ordinal))
                    {
                        result.Values.Add(new FacetValue { Range = hit.Key, Hits = hit.Value });
                    }
                }
                results.Results[facet.Name] = result;
            }
            return results;
        }
    }
}
