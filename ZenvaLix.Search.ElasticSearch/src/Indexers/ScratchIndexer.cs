/*
 * Collects the distinct model types of the automatically indexed indexes that have a fetcher. For
 * each type it calls IndexAll<T> through reflection, which has the batch indexer add everything
 * the fetchers read.
 */
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Indexers;

namespace ZenvaLix.Search.ElasticSearch.Indexers
{
    /// <summary>
    /// Writes everything the fetchers read into every index of the site that has a fetcher.
    /// </summary>
    public class ScratchIndexer : IScratchIndexer
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public virtual void Index()
        {
            var modelTypes = ObjectFactory.Instance.ResolveAll<IIndexAutomatically>().Cast<NonGeneric.IIndex>()
                .Where(index => index.Fetcher != null).Select(index => index.Definition.ModelType).Distinct().ToList();
            foreach (var modelType in modelTypes)
            {
                // T is known only at run time, so IndexAll is found by name and made generic.
                GetType().GetMethod(nameof(IndexAll)).MakeGenericMethod(modelType).Invoke(this, null);
            }
        }

        public virtual void IndexAll<T>()
        {
            // Null ids mean every item, not none.
            BatchIndexer.IndexInBatches<T>((writer, items) => writer.AddBatch(items.Cast<object>()), null);
        }
    }
}
