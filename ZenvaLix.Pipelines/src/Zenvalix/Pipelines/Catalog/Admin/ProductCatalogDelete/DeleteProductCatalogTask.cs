/*
 * Pipeline step that deletes the given product catalog by calling its own Delete method, then
 * always reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogDelete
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
