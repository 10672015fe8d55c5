using System.Globalization;

namespace ZenvaLix.Search.NonGeneric
{
    /// <summary>
    /// An index seen without its model type (see IIndex&lt;T&gt;).
    /// </summary>
    public interface IIndex
    {
        IFetcher Fetcher { get; }
        IIndexDefinition Definition { get; }

        ISearch<TProjection> Find<TProjection>(CultureInfo culture = null) where TProjection : class;
        IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null) where TProjection : class;
    }
}
