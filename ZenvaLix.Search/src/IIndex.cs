/*
 * Joins an index's fetcher and definition to its queries: Find builds typed searches and FindRaw
 * takes a ready query object. Both accept an optional culture and a class projection.
 */
using System.Globalization;

namespace ZenvaLix.Search
{
    public interface IIndex<T>: IIndexAutomatically
    {
        IFetcher<T> Fetcher { get; }
        IIndexDefinition<T> Definition { get; }

        ISearch<T> Find(CultureInfo culture = null);
        ISearch<TProjection> Find<TProjection>(CultureInfo culture = null) where TProjection : class;
        IRawSearch<T> FindRaw(object query, CultureInfo culture = null);
        IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null) where TProjection : class;
    }
}
