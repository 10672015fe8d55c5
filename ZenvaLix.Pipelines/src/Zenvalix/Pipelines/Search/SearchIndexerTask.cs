/*
 * Generic pipeline task that hands the subject to the injected indexers through the ForEach
 * extension and reports success. Execute is virtual, so subclasses can replace it.
 */
using System.Collections.Generic;
using ZenvaLix.Extensions;
using ZenvaLix.Search;

namespace ZenvaLix.Pipelines.Search
{
    public class SearchIndexerTask<T> : IPipelineTask<T>
    {
        private readonly IList<IIndexer<T>> _indexers;

        public SearchIndexerTask(IList<IIndexer<T>> indexers)
        {
            _indexers = indexers;
        }

        public virtual PipelineExecutionResult Execute(T subject)
        {
            _indexers.ForEach(x => x.Index(subject));
            return PipelineExecutionResult.Success;
        }
    }
}
