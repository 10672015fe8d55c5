/*
 * Pipeline task that indexes a product definition field with each injected indexer that implements
 * IQualify and qualifies for the field. The default facet indexer is used only when none of them
 * indexed it. Indexers that do not implement IQualify are never called.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Search;

namespace ZenvaLix.Pipelines.Search
{
    public class FacetIndexerTask : IPipelineTask<ProductDefinitionField>
    {
        private readonly IList<IIndexer<ProductDefinitionField>> _indexers;
        private readonly IIndexer<ProductDefinitionField> _defaultProductFacetIndexer;

        public FacetIndexerTask(IList<IIndexer<ProductDefinitionField>> indexers, IIndexer<ProductDefinitionField> defaultProductFacetIndexer)
        {
            _indexers = indexers;
            _defaultProductFacetIndexer = defaultProductFacetIndexer;
        }

        public PipelineExecutionResult Execute(ProductDefinitionField subject)
        {
            // Set by any qualifying indexer. With two qualifying indexers, both index the field
            // and the default is skipped.
            var indexed = false;

            foreach (var indexer in _indexers)
            {
                var qualify = indexer as IQualify<ProductDefinitionField>;
               
                if (qualify != null && qualify.QualifiesFor(subject))
                {
                    indexer.Index(subject);
                    indexed = true;
                }
            }
            // Both an empty list and a list with no qualifying indexer send the field to the
            // default indexer alone.
            if (!indexed)
            {
                _defaultProductFacetIndexer.Index(subject);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
