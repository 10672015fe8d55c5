/*
 * Runs a caller-supplied write action over every registered index of an entity type, batch by
 * batch and culture by culture. The search provider's write callback supplies the
 * IndexWriterFactory, and search managers for the type are refreshed once all writing in that
 * callback is done. Indexes are grouped by fetcher so each fetched batch is reused by every index
 * in the group. Failures are caught and logged at fetcher, batch and index-culture level, so only
 * that part stays incomplete and the run goes on.
 */
namespace ZenvaLix.Search.Lucene.Indexers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using ZenvaLix.Infrastructure;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Globalization;
    using ZenvaLix.Infrastructure.Logging;

    public class BatchIndexer : ZenvaLix.Search.Indexers.IBatchIndexer
    {
        [Mandatory]
        public ILanguageService LanguageService { get; set; }

        [Mandatory]
        public ILoggingService Log { get; set; }

        [Mandatory]
        public IIndexToggle SearchProvider { get; set; }

        public virtual void IndexInBatches<T>(Action<IIndexWriter, List<T>> indexAction, IEnumerable<Guid> ids)
        {
            SearchProvider.Write((IndexWriterFactory indexWriterFactory) =>
            {
                IndexInBatchesInternal(indexAction, ids, indexWriterFactory);

                // The refresh comes after every group has been written, so it is requested once
                // per run rather than once per batch.
                SearchManagerRegistry.RefreshIfNeeded<T>();
            });
        }

        protected void IndexInBatchesInternal<T>(Action<IIndexWriter, List<T>> indexAction, IEnumerable<Guid> ids, IndexWriterFactory writerFactory)
        {
            // An empty id set returns before languages or indexes are resolved, so no fetcher is
            // called and nothing is written.
            if (!ids.Any())
            {
                return;
            }
            
            // A culture code CultureInfo does not recognise throws here, outside every catch
            // below, and stops the whole run.
            var languages = LanguageService.GetAllLanguages().Select(language => CultureInfo.GetCultureInfo(language.CultureCode)).ToList();

            // Grouping uses the fetchers' own equality; with 3 indexes sharing one fetcher, each
            // batch is fetched once and written 3 times.
            var indexesByFetcher = ObjectFactory.Instance
                .ResolveAll<IIndex<T>>()
                .GroupBy(index => index.Fetcher)
                .ToList();

            foreach (var indexesWithSameFetcher in indexesByFetcher)
            {
                MaybeIndexWithSameFetcher(indexAction, ids, writerFactory, indexesWithSameFetcher, languages);
            }
        }

        private void MaybeIndexWithSameFetcher<T>(Action<IIndexWriter, List<T>> indexAction, IEnumerable<Guid> ids,
            IndexWriterFactory writerFactory, IGrouping<IFetcher<T>, IIndex<T>> indexesWithSameFetcher,
            List<CultureInfo> allCultures)
        {
            try
            {
                // Ids are fetched 300 at a time, and each batch item maps every culture to that
                // entity's data. An exception while fetching ends the remaining batches of this
                // fetcher only, and the other groups still run.
                foreach (var batch in indexesWithSameFetcher.Key.InBatches(ids, 300))
                {
                    MaybeIndexBatch(indexAction, writerFactory, indexesWithSameFetcher, allCultures, batch);
                }
            }
            catch (Exception e)
            {
                Log.Log<BatchIndexer>(e, $"Indexing failed while fetching data for {indexesWithSameFetcher.Count()} indexes " +
                      "using a " + indexesWithSameFetcher.Key.GetType().Name + ". Indexing will continue, but all indexes " + 
                      "relying on data from this fetcher will remain incomplete.");
            }
        }

        private void MaybeIndexBatch<T>(Action<IIndexWriter, List<T>> indexAction, IndexWriterFactory writerFactory,
            IGrouping<IFetcher<T>, IIndex<T>> indexesWithSameFetcher, List<CultureInfo> allCultures,
            IEnumerable<IDictionary<CultureInfo, T>> batch)
        {
            try
            {
                // Every index is written in every culture; 2 indexes and 3 cultures give 6 writer
                // calls per batch.
                foreach (IIndex<T> index in indexesWithSameFetcher)
                {
                    allCultures.ForEach(culture =>
                    {
                        MaybeIndexCulture(indexAction, writerFactory, batch, culture, index);
                    });
                }
            }
            catch (Exception e)
            {
                Log.Log<BatchIndexer>(e, $"Indexing failed while updating indexes for {indexesWithSameFetcher.Count()} indexes " +
                      "using a " + indexesWithSameFetcher.Key.GetType().Name + ". Indexing will continue, but all indexes " + 
                      "relying on data from this fetcher will be missing data for this" +
                      "culture.");
            }
        }

        private void MaybeIndexCulture<T>(Action<IIndexWriter, List<T>> indexAction, IndexWriterFactory writerFactory,
            IEnumerable<IDictionary<CultureInfo, T>> batch, CultureInfo culture, IIndex<T> index)
        {
            try
            {
                var wrappedData = new List<T>();
                foreach (IDictionary<CultureInfo, T> itemInCultures in batch)
                {
                    // An item with no entry for this culture throws KeyNotFoundException, caught
                    // below, so this index gets none of the batch in this culture.
                    wrappedData.Add(itemInCultures[culture]);
                }

                var indexWriter = writerFactory.GetWriter(index, culture);

                indexAction.Invoke(indexWriter, wrappedData);
            }
            catch (Exception e)
            {
                Log.Log<BatchIndexer>(e, $"Indexing failed while updating a " + index.GetType().Name + " in the " + culture.Name + " culture. Indexing will continue but this index in this culture will remain incomplete.");
            }
        }
    }
}
