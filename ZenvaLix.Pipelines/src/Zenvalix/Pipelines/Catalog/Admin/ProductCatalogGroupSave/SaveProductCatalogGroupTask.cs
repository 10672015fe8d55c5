/*
 * Pipeline step that persists the given product catalog group through its own Save method, then
 * always reports success.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupSave
{
    public class SaveProductCatalogGroupTask : IPipelineTask<ProductCatalogGroup>
    {       
        public PipelineExecutionResult Execute(ProductCatalogGroup subject)
        {
            subject.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
