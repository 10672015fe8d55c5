/*
 * Caches one set of Lucene objects per index location for the whole process: an index writer, a
 * taxonomy writer and a searcher/taxonomy manager over the same directories, each opened lazily on
 * first use. Callers write through a registry obtained from Get, then CommitAndRefresh makes the
 * manager's searchers see the commits. Static methods refresh, commit or dispose every cached
 * registry, or only those whose location's CurrentToggle matches a side.
 */
using System;
using System.Collections.Concurrent;
using System.CodeDom;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Facet.Taxonomy.Directory;
using Lucene.Net.Index;
using Lucene.Net.Search;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Lucene.Toggle;
using Version = Lucene.Net.Util.LuceneVersion;

namespace ZenvaLix.Search.Lucene.Indexes
{
    public class LuceneClientRegistry
    {
        /// <summary>
        /// Shared by all callers in the process; entries are removed only by DisposeAll and
        /// DisposeSide.
        /// </summary>
        private static readonly ConcurrentDictionary<ZenvaLix.Search.IndexLocation, LuceneClientRegistry> Cache =
                      new ConcurrentDictionary<ZenvaLix.Search.IndexLocation, LuceneClientRegistry>();

        /// <summary>
        /// Lazy defers opening until a property is read, and the IsValueCreated checks below rely
        /// on this to skip objects never opened.
        /// </summary>
        private readonly Lazy<SearcherTaxonomyManager> _searcherTaxonomyManager;

        private readonly Lazy<IndexWriter> _indexWriter;

        private readonly Lazy<DirectoryTaxonomyWriter> _taxonomyWriter;

        public SearcherTaxonomyManager SearcherTaxonomyManager => _searcherTaxonomyManager.Value;

        public IndexWriter IndexWriter => _indexWriter.Value;

        public DirectoryTaxonomyWriter TaxonomyWriter => _taxonomyWriter.Value;

        protected readonly object Door = new object();

        public LuceneClientRegistry(IndexLocation location)
        {
            _searcherTaxonomyManager = new Lazy<SearcherTaxonomyManager>(() =>
                new SearcherTaxonomyManager(location.IndexDirectory, location.TaxoDirectory, default));

            // Text is analyzed with the analyzer returned for the location's CultureInfo.
            _indexWriter = new Lazy<IndexWriter>(() =>
                new IndexWriter(
                    location.IndexDirectory,
                    new IndexWriterConfig(CultureInfoExtensions.Version, location.CultureInfo.GetAnalyzer())));

            _taxonomyWriter = new Lazy<DirectoryTaxonomyWriter>(() =>
                new DirectoryTaxonomyWriter(location.TaxoDirectory));
        }

        public static LuceneClientRegistry Get(IndexLocation location)
        {
            // GetOrAdd may run the factory twice under contention, which is harmless because
            // construction opens nothing.
            return Cache.GetOrAdd(location, l => new LuceneClientRegistry(location));
        }

        public static void RefreshIfNeeded(ZenvaLix.Search.IndexLocation location)
        {
            if (!Cache.TryGetValue(location, out var client)) return; 
            // Reading Value for a manager never created would open one just to refresh it.
            if (!client._searcherTaxonomyManager.IsValueCreated) return;
            client._searcherTaxonomyManager.Value.MaybeRefreshBlocking();
        }

        public static void RefreshIfNeeded(Side side)
        {
            foreach (var key in Cache.Keys.OfType<IndexLocation>().Where(k => k.CurrentToggle == side))
            {
                if (!Cache.TryGetValue(key, out var client)) continue;
                if (!client._searcherTaxonomyManager.IsValueCreated) continue;
                client._searcherTaxonomyManager.Value.MaybeRefreshBlocking();

            }
        }

        /// <summary>
        /// Touches only objects already created, writers first; the registry stays in Cache, so Get
        /// would still return this disposed instance.
        /// </summary>
        public void Dispose()
        {
            if (_indexWriter.IsValueCreated)
            {
                // Passing true waits for running merges to finish before closing.
                _indexWriter.Value.Dispose(true);
            }
            if (_taxonomyWriter.IsValueCreated)
            {
                _taxonomyWriter.Value.Dispose();
            }
            if (_searcherTaxonomyManager.IsValueCreated)
            {
                _searcherTaxonomyManager.Value.Dispose();
            }
        }

        public static void DisposeAll()
        {
            foreach (var key in Cache.Keys)
            {
                // A failed TryRemove means another caller removed this entry and so disposes it;
                // skipping it avoids a double dispose.
                if (!Cache.TryRemove(key, out var client)) continue;
                client.Dispose();
            }
        }

        public static void DisposeSide(Side side)
        {
            foreach (var key in Cache.Keys.OfType<IndexLocation>().Where(k => k.CurrentToggle == side))
            {
                if (!Cache.TryRemove(key, out var client)) continue;
                client.Dispose();
            }
        }

        public virtual void CommitAndRefresh()
        {
            // Commits come before the refresh because reopening only sees committed changes.
            if (_indexWriter.IsValueCreated)
            {
                // IsValueCreated stays true after Dispose, so a disposed writer still reaches
                // Commit, and the resulting exception is swallowed.
                try
                {
                    IndexWriter.Commit();
                }
                catch (ObjectDisposedException)
                {
                    // Silent fail
                }
            }
            if (_taxonomyWriter.IsValueCreated)
            {
                try
                {
                    TaxonomyWriter.Commit();
                }
                catch (ObjectDisposedException)
                {
                    // Silent fail
                }
            }
            if (_searcherTaxonomyManager.IsValueCreated)
            {
                SearcherTaxonomyManager.MaybeRefreshBlocking();
            }
        }

        public static void CommitAndRefreshAll()
        {
            foreach (var client in Cache.Values)
            {
                client.CommitAndRefresh();
            }
        }
    }
}
