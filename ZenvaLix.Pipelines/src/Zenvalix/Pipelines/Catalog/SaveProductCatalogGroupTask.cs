/*
 * Saves the given product catalog group through its own Save method and reports success.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog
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
