/*
 * Pipeline step that hands the product catalog to the injected IUpdateAuditModifiedData updater
 * and then always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Revisions;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogSave
{
    public class UpdateProductCatalogRevisionTask : IPipelineTask<ProductCatalog>
    {
        private readonly IUpdateAuditModifiedData _updater;

        public UpdateProductCatalogRevisionTask(IUpdateAuditModifiedData updater)
        {
            _updater = updater;
        }

        public PipelineExecutionResult Execute(ProductCatalog subject)
        {
            // Only the catalog itself is passed on, not its contents.
            _updater.Update(subject);

            return PipelineExecutionResult.Success;
        }
    }
}
