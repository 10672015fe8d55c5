/*
 * Pipeline step that deletes the given product catalog group by calling its own Delete method,
 * then always reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupDelete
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
