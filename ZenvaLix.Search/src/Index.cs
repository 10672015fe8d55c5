/*
 * Typed entry point for searching one model type. Each query method asks SearchProvider for the
 * provider's index matching this instance and forwards the call, so SearchProvider must be set
 * before any search. Explicit NonGeneric members expose Definition and Fetcher to callers that
 * lack T.
 */
using System;
using System.Globalization;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search
{
    public class Index<T> : IIndex<T>, NonGeneric.IIndex where T : class
    {
        [Mandatory]
        public ISearchProvider SearchProvider { get; set; }
        NonGeneric.IFetcher NonGeneric.IIndex.Fetcher => Fetcher;
        public virtual IFetcher<T> Fetcher { get; set; }
        [Mandatory]
        public virtual IIndexDefinition<T> Definition { get; set; }

        public ISearch<T> Find(CultureInfo culture = null)
        {
            // The result is cast to the non-generic interface to reach its generic Find, passing T
            // as the projection. FindRaw without a projection calls the returned index directly.
            return ((NonGeneric.IIndex)SearchProvider.GetIndex<T>(this)).Find<T>(culture);
        }

        public ISearch<TProjection> Find<TProjection>(CultureInfo culture = null) where TProjection : class
        {
            return ((NonGeneric.IIndex)SearchProvider.GetIndex<T>(this)).Find<TProjection>(culture);
        }

        public IRawSearch<T> FindRaw(object query, CultureInfo culture = null)
        {
            return SearchProvider.GetIndex<T>(this).FindRaw(query, culture);
        }

        public IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null) where TProjection : class
        {
            return ((NonGeneric.IIndex)SearchProvider.GetIndex<T>(this)).FindRaw<TProjection>(query, culture);
        }

        NonGeneric.IIndexDefinition NonGeneric.IIndex.Definition => Definition;
        public virtual Type ModelType => typeof(T);
    }
}
