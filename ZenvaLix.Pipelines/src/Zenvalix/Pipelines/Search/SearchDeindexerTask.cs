/*
 * Generic pipeline task that calls Deindex with the subject on each injected deindexer, in list
 * order, and then reports success.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Search;

namespace ZenvaLix.Pipelines.Search
{
    public class SearchDeindexerTask<T> : IPipelineTask<T>
    {
        private readonly IList<IDeindexer<T>> _deindexers;

        public SearchDeindexerTask(IList<IDeindexer<T>> deindexers)
        {
            _deindexers = deindexers;
        }

        public PipelineExecutionResult Execute(T subject)
        {
            _deindexers.ToList().ForEach(x => x.Deindex(subject));
            return PipelineExecutionResult.Success;
        }
    }
}
