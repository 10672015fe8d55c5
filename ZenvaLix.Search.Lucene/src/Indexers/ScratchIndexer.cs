/*
 * Rebuilds every automatically-indexed index from scratch inside IndexToggle.WriteAndToggle, then
 * disposes SearchManagerRegistry once the toggle has completed. Indexes are grouped by their
 * Fetcher, so each fetcher's data is read in batches once, and each batch is then written for
 * every index in the group and every configured language culture. Errors are caught per fetcher,
 * per batch and per index-culture pair, logged and skipped, so a failure leaves only that slice
 * incomplete while the rest goes on. Fetcher, InBatches and the culture indexer on each item are
 * bound at run time through dynamic.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Lucene.Net.Index;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Indexers;
using IndexWriterFactory = ZenvaLix.Search.Lucene.Indexers.IndexWriterFactory;

namespace ZenvaLix.Search.Lucene.Indexers
{
    public class ScratchIndexer : IScratchIndexer
    {
        /// <summary>
        /// Gets the index toggle.
        /// </summary>
        [Mandatory]
        public IIndexToggle IndexToggle { get; set; }

        /// <summary>
        /// Gets the log.
        /// </summary>
        [Mandatory]
        public Infrastructure.Logging.ILoggingService Log { get; set; }

        /// <summary>
        /// Gets the language service.
        /// </summary>
        [Mandatory]
        public Infrastructure.Globalization.ILanguageService LanguageService { get; set; }

        /// <summary>
        /// Indexes this instance.
        /// </summary>
        public void Index()
        {
            // Per-fetcher, per-batch and per-culture errors are swallowed below, so only errors
            // from resolving or grouping indexes, or from the toggle itself, are logged and
            // rethrown here.
            try
            {
                IndexToggle.WriteAndToggle(IndexInternal);
            }
            catch (Exception ex)
            {
                Log.Log<ScratchIndexer>(ex);
                throw;
            }

            // Reached only after a successful write and toggle; the new index is already active,
            // yet any error other than IndexNotFoundException is still rethrown to the caller.
            try
            {
                SearchManagerRegistry.Dispose();
            }
            catch (IndexNotFoundException)
            {
                // Swallowing the error here since everything worked - the indexing was successfull. 
                // Since the freshly indexed data is missing there is no way that that we can load any index readers anyway - this depends on the consumer and if/when he triggeres SearchManagerRegistry.GetLuceneIndexSearcher explicitly
            }
            catch (Exception ex)
            {
                Log.Log<ScratchIndexer>(ex, "Successfully indexed everything from scratch and toggled the active index. While refreshing the Lucene index readers, this error occurred.");
                throw;
            }
        }

        /// <summary>
        /// Passed to WriteAndToggle as the write action and timed end to end with the stopwatch.
        /// </summary>
        protected virtual void IndexInternal(IndexWriterFactory writerFactory)
        {
            var sw = new Stopwatch();
            sw.Start();

            // One CultureInfo per configured language; an unknown culture code makes
            // GetCultureInfo throw, which aborts the whole run through Index.
            var allCultures = LanguageService.GetAllLanguages().Select(language => CultureInfo.GetCultureInfo(language.CultureCode)).ToList();
            // Cast to object so the grouping below can read each index's Fetcher through dynamic
            // binding.
            var indexes = ObjectFactory.Instance.ResolveAll<IIndexAutomatically>().Cast<object>().ToList();
            IndexInternal(writerFactory, indexes, allCultures);

            sw.Stop();

            Log.Log<ScratchIndexer>(string.Format("Scratch finished updating {0} indexes in {1}.", indexes.Count, sw.Elapsed));
        }

        private void IndexInternal(IndexWriterFactory writerFactory, IList<object> indexes, List<CultureInfo> allCultures)
        {
            int updated = 0;
            int indexesCount = indexes.Count;
            Log.Log<ScratchIndexer>(string.Format("Scratch indexer is starting the indexing process for {0} indexes.", indexes.Count));

            // Expect fetchers to be 1-1 with indexes always, but the .GroupBy() here at least imposes some non-typesafe safety by using dynamic
            foreach (var indexesWithSameFetcher in indexes.GroupBy<object, object>(i => ((dynamic)i).Fetcher).ToList())
            {
                // make sure we require fetch data only once per uniqe fetcher and once more per language
                MaybeIndexWithSameFetcher(writerFactory, indexesWithSameFetcher, allCultures);
                // Counts indexes, not fetchers, and counts them even when the group failed: two
                // indexes sharing one fetcher move the counter from 0 to 2 in one step.
                updated += indexesWithSameFetcher.Count();
                Log.Log<ScratchIndexer>(string.Format("Updated {0} of {1} indexes.", updated, indexesCount));
            }
        }

        /// <summary>
        /// An error while fetching or enumerating batches abandons all remaining batches for every
        /// index in this group.
        /// </summary>
        private void MaybeIndexWithSameFetcher(IndexWriterFactory writerFactory, IGrouping<object, object> indexesWithSameFetcher, List<CultureInfo> allCultures)
        {
            try
            {
                var results = ((dynamic)indexesWithSameFetcher.Key).InBatches();

                // Fetch all relevant data in batches (it would be // heavy to fetch all products in one go)
                foreach (var batch in results)
                {
                    MaybeIndexBatch(writerFactory, indexesWithSameFetcher, allCultures, batch);
                }
            }
            catch (Exception ex)
            {
                Log.Log<ScratchIndexer>(ex, string.Format("Indexing failed while fetching data for {0} indexes ", indexesWithSameFetcher.Count()) +
                                            string.Format("using a {0}. ", indexesWithSameFetcher.Key.GetType().Name) +
                                            "Indexing will continue, but all indexes relying on data from this fetcher will remain incomplete.");
            }
        }

        /// <summary>
        /// An error escaping this loop drops the rest of this batch for the group; later batches
        /// from the same fetcher are still processed.
        /// </summary>
        private void MaybeIndexBatch(IndexWriterFactory writerFactory, IGrouping<object, object> indexesWithSameFetcher, List<CultureInfo> allCultures, dynamic batch)
        {
            try
            {
                foreach (dynamic index in indexesWithSameFetcher)
                {
                    allCultures.ForEach(culture => MaybeIndexCulture(writerFactory, batch, culture, index));
                }
            }
            catch (Exception ex)
            {
                Log.Log<ScratchIndexer>(ex, string.Format("Indexing failed while updating indexes for {0} indexes ", indexesWithSameFetcher.Count()) +
                                            string.Format("using a {0}. ", indexesWithSameFetcher.Key.GetType().Name) +
                                            "Indexing will continue, but all indexes relying on data from this fetcher " +
                                            "will be missing data for thisculture.");
            }
        }

        /// <summary>
        /// Projects each batch item to its value for this culture via data[culture] and writes the
        /// list through the writer for this index and culture; a batch of 3 items with 2 cultures
        /// gives each index two AddBatch calls of 3 values.
        /// </summary>
        private void MaybeIndexCulture(IndexWriterFactory writerFactory, dynamic batch, CultureInfo culture, dynamic index)
        {
            try
            {
                var datasByCulture = new List<object>();
                foreach (dynamic data in batch)
                {
                    datasByCulture.Add(data[culture]);
                }

                var currentBatch = writerFactory.GetWriter(index, culture);
                currentBatch.AddBatch(datasByCulture);
            }
            catch (Exception ex)
            {
                Log.Log<ScratchIndexer>(ex, string.Format("Indexing failed while updating a {0} ", index.GetType().Name) +
                                            "in the " + culture.Name + " culture. " +
                                            "Indexing will continue but this index in this culture will remain incomplete.");
            }
        }
    }
}
