/*
 * Wraps a LINQ query together with a list of facets so that filtering, sorting, projection and
 * paging keep the facets attached. Each extension operator casts the wrapper to IQueryable, lets
 * Queryable build the new expression through the wrapped query's own provider, and wraps the
 * result in a fresh FacetedQueryable. That new wrapper shares the source's search, facet provider
 * and Facets reference. Nothing runs until enumeration, when the facet provider combines the
 * current query with the facets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
	/// <summary>
	/// Expression, ElementType and Provider read straight from the wrapped query, so standard
	/// Queryable operators treat the wrapper as that query.
	/// </summary>
	public class FacetedQueryable<T> : IFacetedQueryable<T>
	{

		private readonly IFacetedSearch _facetedSearch;
		private IFacetProvider _facetProvider;
		readonly IQueryable _query;
		IEnumerable<Facet> _facets;
		Expression _expression;
		Type _elementType;
		IQueryProvider _provider;

		public FacetedQueryable(IFacetedSearch facetedSearch, IFacetProvider facetProvider, IQueryable query)
		{
			_facetedSearch = facetedSearch;
			_facetProvider = facetProvider;
			_query = query;
			FacetedSearchQueryProvider = facetedSearch;
			// Starts with an empty facet list, so a wrapper with no facets set still passes a
			// non-null list to CombineQueryAndFacets.
			_facets = new List<Facet>();
		}

		/// <summary>
		/// The wrapped query is not enumerated directly. The facet provider builds a combined query
		/// from this wrapper and the current facets on every call, and that query is what gets
		/// enumerated.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			var combinedQuery = _facetProvider.CombineQueryAndFacets<T>(this, _facets);
			return combinedQuery.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			var combinedQuery = _facetProvider.CombineQueryAndFacets<T>(this, _facets);
			return combinedQuery.GetEnumerator();
		}

		public Expression Expression
		{
			get { return _query.Expression; }
			private set { _expression = value; }
		}

		public Type ElementType
		{
			get { return _query.ElementType; }
			private set { _elementType = value; }
		}

		public IQueryProvider Provider
		{
			get { return _query.Provider; }
			private set { _provider = value; }
		}

		public IFacetedSearch FacetedSearchQueryProvider { get; private set; }
		public IFacetProvider FacetProvider
		{
			get { return _facetProvider; }
			private set { _facetProvider = value; }
		}
		public IEnumerable<Facet> Facets
		{
			get { return _facets; }
			set { _facets = value; }
		}
	}

	public static class FacetedQueryableExtensions
	{

		/// <summary>
		/// The new wrapper gets the same Facets reference, so facets set before the call carry
		/// forward. For example, q.WithFacets(f).Where(p) keeps f, but q.Where(p).WithFacets(f)
		/// leaves q's facets unchanged.
		/// </summary>
		public static IFacetedQueryable<T> Where<T>(this IFacetedQueryable<T> source,
													 Expression<Func<T, bool>> predicate)
		{
			return new FacetedQueryable<T>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.Where<T>((IQueryable<T>)source, predicate))
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<T> Where<T>(this IFacetedQueryable<T> source,
													 Expression<Func<T, int, bool>> predicate)

		{
			return new FacetedQueryable<T>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.Where<T>((IQueryable<T>)source, predicate))
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<T> OrderBy<T, TK>(this IFacetedQueryable<T> source,
													 Expression<Func<T, TK>> keySelector)
		{
			return new FacetedQueryable<T>( source.FacetedSearchQueryProvider,source.FacetProvider, Queryable.OrderBy((IQueryable<T>)source, keySelector))
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<T> OrderBy<T, TK>(this IFacetedQueryable<T> source,
													 Expression<Func<T, TK>> keySelector, IComparer<TK> comparer)
		{
			return new FacetedQueryable<T>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.OrderBy((IQueryable<T>)source, keySelector, comparer))
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<T> OrderByDescending<T, TK>(this IFacetedQueryable<T> source,
													 Expression<Func<T, TK>> keySelector)
		{
			return new FacetedQueryable<T>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.OrderByDescending((IQueryable<T>)source, keySelector))
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<T> OrderByDescending<T, TK>(this IFacetedQueryable<T> source,
													 Expression<Func<T, TK>> keySelector, IComparer<TK> comparer)
		{
			return new FacetedQueryable<T>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.OrderByDescending((IQueryable<T>)source, keySelector, comparer))
			{
				Facets = source.Facets
			};
		}


		/// <summary>
		/// Projection changes the element type to TResult but keeps the providers and facets from
		/// the source, so enumeration combines facets for the projected type.
		/// </summary>
		public static IFacetedQueryable<TResult> Select<TSource, TResult>(this IFacetedQueryable<TSource> source,
													 Expression<Func<TSource, TResult>> selector)
		{
			var query = Queryable.Select((IQueryable<TSource>)source, selector);
			return new FacetedQueryable<TResult>(source.FacetedSearchQueryProvider,source.FacetProvider, query)
			{
				Facets = source.Facets
			};
		}


		public static IFacetedQueryable<TResult> Select<TSource, TResult>(this IFacetedQueryable<TSource> source,
													 Expression<Func<TSource, int, TResult>> selector)
		{
			var query = Queryable.Select((IQueryable<TSource>)source, selector);
			return new FacetedQueryable<TResult>(source.FacetedSearchQueryProvider, source.FacetProvider, query)
			{
				Facets = source.Facets
			};
		}

		/// <summary>
		/// Skip and Take follow the same pattern, so paging becomes part of the wrapped expression
		/// that the facet provider later combines with the facets.
		/// </summary>
		public static IFacetedQueryable<TSource> Skip<TSource>(this IFacetedQueryable<TSource> source, int count)
		{
			return new FacetedQueryable<TSource>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.Skip((IQueryable<TSource>)source, count)){Facets = source.Facets};
		}

		public static IFacetedQueryable<TSource> Take<TSource>(this IFacetedQueryable<TSource> source, int count)
		{
			return new FacetedQueryable<TSource>(source.FacetedSearchQueryProvider, source.FacetProvider, Queryable.Take((IQueryable<TSource>)source, count)){Facets = source.Facets};
		}
	}


	public static class FacetedSearchExtensions
	{
		/// <summary>
		/// Mutates and returns the same instance rather than a copy, so every holder of this
		/// wrapper sees the new facets.
		/// </summary>
		public static IFacetedQueryable<T> WithFacets<T>(this IFacetedQueryable<T> source, IList<Facet> facets)
		{
			source.Facets = facets;
			return source;
		}

		/// <summary>
		/// Uses a provider resolved from ObjectFactory, not the source's own FacetProvider.
		/// </summary>
		public static IEnumerable<Facet> ToFacets<T>(this IFacetedQueryable<T> source)
		{
			var provider = ObjectFactory.Instance.Resolve<IFacetProvider>();
			return provider.GetFacets(source);
		}

	}
}
