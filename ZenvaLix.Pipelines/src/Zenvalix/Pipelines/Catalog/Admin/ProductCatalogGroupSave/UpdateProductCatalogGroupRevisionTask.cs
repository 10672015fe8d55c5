/*
 * Pipeline step that hands the product catalog group to the injected IUpdateAuditModifiedData
 * updater and then always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Revisions;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductCatalogGroupSave
{
    public class UpdateProductCatalogGroupRevisionTask : IPipelineTask<ProductCatalogGroup>
    {
        private readonly IUpdateAuditModifiedData _updater;

        public UpdateProductCatalogGroupRevisionTask(IUpdateAuditModifiedData updater)
        {
            _updater = updater;
        }

        public PipelineExecutionResult Execute(ProductCatalogGroup subject)
        {
            // Only the group itself is passed on; nothing it contains is updated here.
            _updater.Update(subject);

            return PipelineExecutionResult.Success;
        }
    }
}
