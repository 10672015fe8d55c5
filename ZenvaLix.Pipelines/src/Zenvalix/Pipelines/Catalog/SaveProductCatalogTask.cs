/*
 * Saves the given product catalog through its own Save method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class SaveProductCatalogTask : IPipelineTask<ProductCatalog>
    {
        public PipelineExecutionResult Execute(ProductCatalog subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
