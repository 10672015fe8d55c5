/*
 * Deletes the given product catalog through its own Delete method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class DeleteProductCatalogTask : IPipelineTask<ProductCatalog>
    {
        public PipelineExecutionResult Execute(ProductCatalog subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
