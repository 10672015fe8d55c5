/*
 * Deletes the given product catalog group through its own Delete method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
{
    public class DeleteProductCatalogGroupTask : IPipelineTask<ProductCatalogGroup>
    {
        public PipelineExecutionResult Execute(ProductCatalogGroup subject)
        {
            subject.Delete();

            return PipelineExecutionResult.Success;
        }
    }
}
