/*
 * Builds ElasticSearch-backed indexes and writers over one ElasticClient. The constructor makes
 * the client from the injected connection settings, GetIndex wraps a source index's definition and
 * fetcher, and GetWriter fixes the writing side from IndexToggle. Log, CultureClamp and
 * IndexToggle must be injected before those methods run.
 */
using System;
using System.Linq;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.ElasticSearch.Toggle;
using ZenvaLix.Search.Indexers;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;
using Elasticsearch.Net;
using Nest;
using IIndex = ZenvaLix.Search.NonGeneric.IIndex;

namespace ZenvaLix.Search.ElasticSearch
{
    public class SearchProvider : ISearchProvider, IElasticSearchProvider
    {
        public SearchProvider( IConnectionSettingsProvider connectionSettingsProvider )
        {
            // The identity inferrer sends property names unchanged rather than camel-cased.
            _elasticClient = new ElasticClient(
                (connectionSettingsProvider ?? throw new ArgumentNullException( nameof(connectionSettingsProvider) )).ConnectionSettings.DefaultFieldNameInferrer(p => p)
            );
        }

        /// <summary>
        /// The node the client talks to.
        /// </summary>
        public Uri Location => Client.ConnectionSettings.ConnectionPool.Nodes.First().Uri;

        [Mandatory] public ILoggingService Log { get; set; }
        [Mandatory] public ICultureClamp CultureClamp { get; set; }

        public IIndex<T> GetIndex<T>( ZenvaLix.Search.Index<T> source ) where T : class
        {
            var location = new IndexLocation();

            var index = new Index<T>( Client, source.Definition, location, CultureClamp )
            {
                Fetcher = source.Fetcher, Log = Log
            };

            return index;
        }

        /// <summary>
        /// Returns the <see cref="ElasticClient"/>. Can be overriden to do alternate bootstrapping of the client.
        /// </summary>
        public virtual ElasticClient Client => _elasticClient;

        public IIndexWriter GetWriter( IIndex index )
        {
            // The side is read once here, so a later ToggleWriteSide leaves this writer on its old
            // side.
            var side = IndexToggle.GetActiveSide().Writing;

            // Culture is left out; the writer adds it per batch before building alias and index
            // names.
            var location = new IndexLocation()
                .Index( index )
                .Side( side );

            return new IndexWriter( index, location, Client );
        }

        #region Mandatory services

        [Mandatory] public IIndexToggle IndexToggle { get; set; }

        #endregion

        /// <summary>
        /// Static, so each new provider replaces the client that every instance returns.
        /// </summary>
        private static ElasticClient _elasticClient;
    }
}
