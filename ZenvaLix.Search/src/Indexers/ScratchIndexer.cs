/*
 * Rebuilds the domain indexes from scratch and prunes stale records. It first stamps the master
 * meta with the current UTC time, then upserts every domain model type through the batch indexer.
 * It gathers the ids of failed upserts. Finally it deletes, index by index, the records whose
 * __lastIndexed is still older than that stamp, leaving the failed ones alone. The whole run is
 * timed through Log.Measure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using ZenvaLix.Extensions;
using ZenvaLix.Search.Models;
using ZenvaLix.Search.NonGeneric;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Indexers
{
    public class ScratchIndexer : IScratchIndexer
    {
        [Mandatory]
        public ILoggingService Log { get; set; }

        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        [Mandatory]
        public IList<IIndex> AllIndexes { get; set; }

        /// <summary>
        /// Recomputed on every read and excludes any index whose model type is Meta, so the meta
        /// record is never upserted or pruned here.
        /// </summary>
        public IList<IIndex> DomainIndexes => AllIndexes.Where(x => x.Definition.ModelType != typeof(Meta)).ToList();

        [Mandatory]
        public IIndex<Meta> MetaIndex { get; set; }

        [Mandatory]
        public ISearchProvider SearchProvider { get; set; }


        public virtual IEnumerable<IndexResult> Index()
        {
            return Log.Measure(withTiming =>
            {
                // The stamp is taken before any upsert; records still carrying an older
                // __lastIndexed after the upserts are the ones treated as stale.
                var currentUpdateTime = DateTime.UtcNow;
                UpdateMasterMetaLastIndexed(currentUpdateTime);

                // Grouping by model type calls UpsertInBatches once per type, even when several
                // indexes share a type, since the batch indexer resolves all indexes for that type
                // itself.
                var updateResults = DomainIndexes
                    .GroupBy(i => i.Definition.ModelType)
                    .SelectMany(t => BatchIndexer.UpsertInBatches(t.Key, null))
                    .ToList();

                // Failed ids are excluded from pruning so a record whose rewrite failed is not
                // deleted; Guid.Parse throws FormatException if an Id is not a GUID string.
                var failedUpdates = updateResults.Where(x => x.StatusCode == StatusCode.Error).Select(x => Guid.Parse(x.Id)).ToList();

                withTiming.Log($"Scratch indexer finished updating {AllIndexes.Count}.\n{updateResults.Summarize()}");

                RemoveNotUpdatedRecordsFromAllIndices(currentUpdateTime, failedUpdates, withTiming);

                return updateResults;
            });
        }

        /// <summary>
        /// For each index it repeatedly takes up to 3000 stale guids and deletes them, looping
        /// while the last pass produced at least one OK result. The loop ends when a pass finds
        /// nothing or no delete reports OK. The count is of OK results, not distinct records: 3000
        /// ids, one index and two languages can add up to 6000.
        /// </summary>
        protected virtual void RemoveNotUpdatedRecordsFromAllIndices(DateTime currentUpdateTime, List<Guid> failedUpdates, ZenvaLix.Extensions.LoggingServiceExtensions.TimedLogger timedLogger)
        {
            var itemsDeleted = 0;
            foreach (var index in DomainIndexes)
            {
                int itemsDeletedInBatch;
                List<Guid> notUpdatedItemsBatch;
                do
                {
                    itemsDeletedInBatch = 0;
                    // ToList after Take executes the query with the 3000 limit before the guids
                    // are projected in memory.
                    notUpdatedItemsBatch = index.Find<Model>()
                        .Where(x => !failedUpdates.Contains(x.Guid))
                        .Where(x => x.__lastIndexed < currentUpdateTime)
                        .Take(3000)
                        .ToList()
                        .Select(x => x.Guid)
                        .ToList();

                    if (notUpdatedItemsBatch.Any())
                    {
                        itemsDeletedInBatch = BatchIndexer
                            .DeleteInBatches(index.Definition.ModelType, notUpdatedItemsBatch)
                            .Count(x => x.StatusCode == StatusCode.OK);

                        itemsDeleted += itemsDeletedInBatch;
                    }
                } while (itemsDeletedInBatch > 0);

            }
            timedLogger.Log($"Scratch indexer finished removing {itemsDeleted} not updated items from {DomainIndexes.Count}.");
        }

        /// <summary>
        /// 	Updates the master meta's <see cref="Meta.LastIndexed"/> property.
        /// 	Create the master meta if it doesn't exist.
        /// </summary>
        /// <param name="now">Current date and time</param>
        protected virtual void UpdateMasterMetaLastIndexed(DateTime now)
        {
            // Update meta with the last indexed date
            var metaResult = MetaIndex.Find(CultureInfo.InvariantCulture);
            var meta = metaResult.Count() == 0 ? new Meta { Guid = Guid.NewGuid() } : metaResult.First();

            var writer = SearchProvider.GetWriter(MetaIndex);
            meta.LastIndexed = now;
            writer.UpsertBatch(new List<Meta> { meta }, CultureInfo.InvariantCulture);
        }
    }
}
