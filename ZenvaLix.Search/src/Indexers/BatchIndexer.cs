/*
 * Writes and removes records in every registered search index for a given model type that has a
 * fetcher; indexes whose Fetcher is null are skipped. Upserts group the indexes by fetcher, so
 * each batch from a fetcher is written to every index in its group. Deletes send the ids to every
 * index for every language the language service lists. Both paths commit after each write call and
 * return the collected results as a list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search.NonGeneric;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Search.Indexers
{
    public class BatchIndexer : IBatchIndexer
    {
        [Mandatory]
        public ISearchProvider SearchProvider { get; set; }

        [Mandatory]
        public ILanguageService LanguageService { get; set; }

        public virtual IEnumerable<IndexResult> UpsertInBatches(Type modelType, IEnumerable<Guid> ids)
        {
            return UpsertInBatchesInternal(modelType, ids).ToList();
        }

        public virtual IEnumerable<IndexResult> DeleteInBatches(Type modelType, IEnumerable<Guid> ids)
        {
            return DeleteInBatchesInternal(modelType, ids).ToList();
        }

        protected IEnumerable<IndexResult> UpsertInBatchesInternal(Type modelType, IEnumerable<Guid> ids)
        {
            // Grouping by fetcher means each fetcher's InBatches sequence is enumerated once per
            // group and then fanned out to all indexes in that group; the trailing ToList runs
            // every write before returning.
            return GetIndexesByFetcher(modelType)
                .SelectMany(indexesWithSameFetcher => indexesWithSameFetcher.Key
                    .InBatches(ids)
                    .SelectMany(batch => indexesWithSameFetcher
                        .SelectMany(index =>
                        {
                            var writer = GetWriter(index);
                            return batch.SelectMany(localizedItems =>
                            {
                                // Each batch entry passes its Key as the second UpsertBatch
                                // argument and its Value as the items, and the commit follows
                                // every entry rather than once per index.
                                var result = writer.UpsertBatch(localizedItems.Value, localizedItems.Key);
                                writer.Commit();
                                return result;
                            });
                        })
                    )
                )
                .ToList();
        }

        protected IEnumerable<IndexResult> DeleteInBatchesInternal(Type modelType, IEnumerable<Guid> ids)
        {
            // For model type M this builds the closed type IIndex<M>, so ResolveAll returns every
            // registered index for M.
            var indexType = typeof(IIndex<>).MakeGenericType(modelType);

            var allIndexes = ObjectFactory.Instance.ResolveAll(indexType).Cast<IIndex>();
            var allIndexesWithFetchers = allIndexes.Where(x => x.Fetcher != null).ToList();

            var indexResults = new List<IndexResult>();

            // Cultures are resolved once before any delete; an unknown culture code makes
            // CultureInfo.GetCultureInfo throw before anything is removed.
            var cultureInfoList = LanguageService.GetAllLanguages()
                .Select(x => CultureInfo.GetCultureInfo(x.CultureCode))
                .ToList();

            foreach (var index in allIndexesWithFetchers)
            {
                var writer = GetWriter(index);
                foreach (var cultureInfo in cultureInfoList)
                {
                    // ids is enumerated again for each index and culture; two indexes and three
                    // languages give six delete calls and six commits.
                    var deleteResults = writer.DeleteBatchByKey(ids.Cast<object>(), cultureInfo);
                    writer.Commit();
                    indexResults.AddRange(deleteResults);
                }
            }

            return indexResults;
        }

        protected virtual IIndexWriter GetWriter(IIndex index) => SearchProvider.GetWriter(index);

        /// <summary>
        /// Groups rely on the fetcher's equality, so indexes holding the same fetcher land in one
        /// group.
        /// </summary>
        private static List<IGrouping<IFetcher, IIndex>> GetIndexesByFetcher(Type modelType)
        {
            var indexType = typeof(IIndex<>).MakeGenericType(modelType);

            var allIndexes = ObjectFactory.Instance.ResolveAll(indexType).Cast<IIndex>();
            var allIndexesWithFetchers = allIndexes.Where(x => x.Fetcher != null);

            var indexesByFetcher = allIndexesWithFetchers
                .GroupBy(index => index.Fetcher)
                .ToList();

            return indexesByFetcher;
        }
    }
}
