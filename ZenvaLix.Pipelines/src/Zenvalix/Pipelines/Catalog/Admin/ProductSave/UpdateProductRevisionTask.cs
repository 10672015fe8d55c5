/*
 * Pipeline step that passes a product and then each of its variants to the injected
 * IUpdateAuditModifiedData updater, and always reports success.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Revisions;

namespace ZenvaLix.Pipelines.Catalog.Admin.ProductSave
{
    public class UpdateProductRevisionTask : IPipelineTask<Product>
    {
        private readonly IUpdateAuditModifiedData _updater;

        public UpdateProductRevisionTask(IUpdateAuditModifiedData updater)
        {
            _updater = updater;
        }

        public PipelineExecutionResult Execute(Product subject)
        {
            _updater.Update(subject);

            // Each variant goes to the updater as a separate call after its parent, so variants
            // are not left out.
            foreach (Product variant in subject.Variants)
            {
                _updater.Update(variant);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
