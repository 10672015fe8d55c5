/*
 * Exposes an Elasticsearch index for model type T and hands out search objects that share the
 * client, definition, location and logger. Every Find or FindRaw call creates a new Search and
 * passes the requested culture through the culture clamp. The non-generic IIndex members forward
 * to the generic properties.
 */
using System;
using System.Globalization;
using Nest;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.ElasticSearch
{
    public class Index<T> : IIndex<T>, IIndex
        where T : class
    {
        private readonly ElasticClient _client;
        private readonly ICultureClamp _cultureClamp;
        private readonly IndexLocation _location;

        public Index(
            ElasticClient client,
            IIndexDefinition<T> definition,
            IndexLocation location,
            ICultureClamp cultureClamp
            )
        {
            _client = client;
            _cultureClamp = cultureClamp;
            Definition = definition;
            // The stored location is the value returned by location.Index(this), not the argument
            // itself.
            _location = location.Index(this);
        }

        IFetcher IIndex.Fetcher { get { return Fetcher; } }
        IIndexDefinition IIndex.Definition { get { return Definition; } }

        public Type ModelType
        {
            get { return typeof(T); }
        }

        [Mandatory]
        public IIndexDefinition<T> Definition { get; set; }

        public IFetcher<T> Fetcher { get; set; }

        [Mandatory]
        public ILoggingService Log { get; set; }

        public ISearch<T> Find(CultureInfo culture = null)
        {
            return new Search<T>(_client, Definition, _location, Log, _cultureClamp.CultureWithDefault(culture));
        }

        /// <summary>
        /// TProjection only changes the search's result type; the index definition, client and
        /// location stay those of T.
        /// </summary>
        public ISearch<TProjection> Find<TProjection>(CultureInfo culture = null)
            where TProjection : class
        {
            return new Search<TProjection>(_client, Definition, _location, Log, _cultureClamp.CultureWithDefault(culture));
        }

        public IRawSearch<T> FindRaw(object query, CultureInfo culture = null)
        {
            return this.GetRawSearch<T>(query, _cultureClamp.CultureWithDefault(culture));
        }

        public IRawSearch<TProjection> FindRaw<TProjection>(object query, CultureInfo culture = null)
            where TProjection : class
        {
            return this.GetRawSearch<TProjection>(query, _cultureClamp.CultureWithDefault(culture));
        }

        /// <summary>
        /// This method's T is its own type parameter and can differ from the class's model type,
        /// which lets FindRaw serve projections. The query must be a SearchDescriptor of exactly
        /// that type or a JSON string. A descriptor of another type matches neither check, and
        /// anything else throws NotSupportedException.
        /// </summary>
        protected virtual Search<T> GetRawSearch<T>(object query, CultureInfo culture = null) where T : class
        {
            var elasticsearchQuery = query as SearchDescriptor<T>;
            if (elasticsearchQuery != null)
            {
                return new Search<T>(_client, Definition, _location, Log, _cultureClamp.CultureWithDefault(culture), elasticsearchQuery);
            }
            var rawElasticsearchQuery = query as string;
            if (rawElasticsearchQuery != null)
            {
                return new Search<T>(_client, Definition, _location, Log, _cultureClamp.CultureWithDefault(culture), rawElasticsearchQuery);
            }
            throw new NotSupportedException("Raw queries for Elastic: Only SearchDescriptor or JSON string supported.");
        }
    }
}
