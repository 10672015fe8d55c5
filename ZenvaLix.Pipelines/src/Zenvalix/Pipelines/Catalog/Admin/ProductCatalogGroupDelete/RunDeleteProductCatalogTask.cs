using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupDelete
{
    /// <summary>
    /// This pipeline task will execute all of the configured product catalog delete pipelines for 
    /// every product catalog within the product catalog group. 
    /// </summary>
    public class RunDeleteProductCatalogTask : IPipelineTask<ProductCatalogGroup>
    {
        private readonly IPipeline<ProductCatalog> _deleteProductCatalogPipeline;

        public RunDeleteProductCatalogTask(IPipeline<ProductCatalog> deleteProductCatalogPipeline)
        {
            _deleteProductCatalogPipeline = deleteProductCatalogPipeline;
        }

        public PipelineExecutionResult Execute(ProductCatalogGroup productCatalogGroup)
        {
            foreach (ProductCatalog productCatalog in productCatalogGroup.ProductCatalogs)
            {
                // The result of each catalog's pipeline is discarded, so a failing catalog does
                // not stop the loop or change the outcome; the remaining catalogs are still
                // processed.
                _deleteProductCatalogPipeline.Execute(productCatalog);
            }

            // Success is returned even for a group with no catalogs.
            return PipelineExecutionResult.Success;
        }
    }
}
