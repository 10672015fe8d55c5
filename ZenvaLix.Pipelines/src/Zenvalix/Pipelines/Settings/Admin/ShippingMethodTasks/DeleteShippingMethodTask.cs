/*
 * Pipeline step that deletes the given ShippingMethod through the injected repository, then
 * returns success without inspecting the outcome.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Settings.Admin.ShippingMethodTasks
{
    /// <summary>
    /// Pipeline task used to Delete <see cref="ShippingMethod"/> to Zenvalix database.
    /// </summary>
    public class DeleteShippingMethodTask : IPipelineTask<ShippingMethod>
    {
        private readonly IRepository<ShippingMethod> _shippingMethodRepository;

        public DeleteShippingMethodTask(IRepository<ShippingMethod> shippingMethodRepository)
        {
            _shippingMethodRepository = shippingMethodRepository;
        }

        public PipelineExecutionResult Execute(ShippingMethod shippingMethod)
        {
            // Any checks on deleting a shipping method rest with the repository; this task adds
            // none.
            _shippingMethodRepository.Delete(shippingMethod);

            return PipelineExecutionResult.Success;
        }
    }
}
