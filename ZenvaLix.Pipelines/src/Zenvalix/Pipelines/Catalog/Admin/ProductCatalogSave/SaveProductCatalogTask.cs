/*
 * Pipeline step that persists the given product catalog through its own Save method, then always
 * reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogSave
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
