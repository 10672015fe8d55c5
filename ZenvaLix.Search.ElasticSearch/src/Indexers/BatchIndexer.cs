using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Search.ElasticSearch.Indexers
{
    /// <summary>
    /// Fetches the given items for every index of T that has a fetcher, and hands each culture's copies to the action with a
    /// writer for that index in that culture. A failing fetcher is logged, and the other indexes are still written.
    /// </summary>
    public class BatchIndexer : IBatchIndexer
    {
        [Mandatory]
        public SearchProvider SearchProvider { get; set; }

        [Mandatory]
        public ILoggingService Log { get; set; }

        /// <summary>
        /// Null ids index every item the fetchers read (see ScratchIndexer); no ids index nothing, since a fetcher reads
        /// every item for an empty list too.
        /// </summary>
        public virtual void IndexInBatches<T>(Action<IIndexWriter, List<T>> indexAction, IEnumerable<Guid> ids)
        {
            if (ids != null && !ids.Any())
            {
                return;
            }

            foreach (var indexesWithSameFetcher in ObjectFactory.Instance.ResolveAll<IIndex<T>>().Where(i => i.Fetcher != null).GroupBy(i => i.Fetcher))
            {
                try
                {
                    foreach (var batch in indexesWithSameFetcher.Key.InBatches(ids).Select(b => b.ToList()))
                    {
                        foreach (var index in indexesWithSameFetcher)
                        {
                            foreach (var culture in batch.SelectMany(item => item.Keys).Distinct())
                            {
                                var writer = (IndexWriter)SearchProvider.GetWriter((NonGeneric.IIndex)index);
                                writer.Culture = culture;
                                indexAction(writer, batch.Where(item => item.ContainsKey(culture)).Select(item => item[culture]).ToList());
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Log<BatchIndexer>(e, $"Indexing failed for the indexes using a {indexesWithSameFetcher.Key.GetType().Name}; they remain incomplete.");
                }
            }
        }
    }
}
