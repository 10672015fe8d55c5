/*
 * Serves searches over an entity type's Lucene index at a location fixed to the en-US culture when
 * the object is built. Each Find variant gets or creates a searcher manager from the shared
 * registry and wraps it, with a reader built from T's definition, in a LuceneSearch.
 */
namespace ZenvaLix.Search.Lucene.Indexes
{
    using System.Globalization;
    using global::Lucene.Net.Facet.Taxonomy;
    using global::Lucene.Net.Index;
    using global::Lucene.Net.Search;
    using ZenvaLix.Infrastructure.Logging;

    public class LuceneMemoryIndex<T> : IIndex<T>, IIndexAutomatically
    {
        private readonly LuceneIndexLocation<T> _luceneIndexLocation;
        private ILoggingService _log;

        public IIndexDefinition<T> Definition { get; }

        public IFetcher<T> Fetcher { get; }

        public LuceneIndexLocation<T> IndexLocation => _luceneIndexLocation;

        public LuceneMemoryIndex(IIndexDefinition<T> definition, IFetcher<T> fetcher, ILoggingService log)
        {
            Definition = definition;
            Fetcher = fetcher;
            _log = log;
            // Every Find variant reads this single en-US location.
            _luceneIndexLocation = new LuceneIndexLocation<T>(CultureInfo.GetCultureInfo("en-US"));
        }

        private SearcherTaxonomyManager GetManager<T2>(LuceneIndexLocation<T> indexLocation)
        {
            try
            {
                // The registry is keyed by the given type and the location's culture, so a
                // projection type gets its own manager entry over the same directories; a missing
                // index is logged with its location and rethrown.
                return SearchManagerRegistry.GetOrAdd<T2>(indexLocation.CultureInfo,
                    () => new SearcherTaxonomyManager(indexLocation.IndexDirectory, indexLocation.TaxoDirectory, null))
                    .Value;
            }
            catch (IndexNotFoundException ex)
            {
                _log.Log<LuceneIndexWriter<T>>(ex, $"No index found at: {indexLocation.Location}. Try to reindex again!");
                throw;
            }
        }

        public ISearch<T> Find(CultureInfo culture = null)
        {
            var searchManager = GetManager<T>(IndexLocation);

            return new LuceneSearch<T>(new LuceneIndexReader<T>(Definition, IndexLocation), searchManager, _log);
        }

        public ISearch<TProjection> Find<TProjection>(CultureInfo culture = null) where TProjection : class
        {
            var searchManager = GetManager<TProjection>(IndexLocation);

            // The reader is still built from T's definition; only the manager key and the search
            // type use TProjection.
            return new LuceneSearch<TProjection>(new LuceneIndexReader<T>(Definition, IndexLocation), searchManager, _log);
        }

        public IRawSearch<T> FindRaw(object query, CultureInfo culture = null)
        {
            var searchManager = GetManager<T>(IndexLocation);

            // The manager is obtained before the query type is checked, so a missing index fails
            // first; any query that is not a Lucene Query throws NotSupportedException.
            return query is Query q 
                ? new LuceneSearch<T>(new LuceneIndexReader<T>(Definition, IndexLocation), searchManager, q, _log) 
                : throw new System.NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
        }

        public IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null)
        {
            var searchManager = GetManager<TProjection>(IndexLocation);

            return query is Query q 
                ? new LuceneSearch<TProjection>(new LuceneIndexReader<T>(Definition, IndexLocation), searchManager, q, _log) 
                : throw new System.NotSupportedException("The Lucene ISearch provider built into Zenvalix only supports raw queries as a Lucene.Net.Search.Query.");
        }
    }
}
