/*
 * Pipeline task that calls Deindex with the product definition field on each injected deindexer,
 * in list order, and then reports success.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Search;

namespace ZenvaLix.Pipelines.Search
{
    public class FacetDeindexerTask : IPipelineTask<ProductDefinitionField>
    {
        private readonly IList<IDeindexer<ProductDefinitionField>> _indexers;

        public FacetDeindexerTask(IList<IDeindexer<ProductDefinitionField>> indexers)
        {
            _indexers = indexers;
        }

        public PipelineExecutionResult Execute(ProductDefinitionField subject)
        {
            // An empty list deindexes nothing and still succeeds.
            foreach (var indexer in _indexers)
            {
                indexer.Deindex(subject);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
