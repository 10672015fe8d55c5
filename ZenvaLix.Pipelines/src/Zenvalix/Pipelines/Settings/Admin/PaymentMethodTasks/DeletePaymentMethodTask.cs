/*
 * Pipeline step that removes the given PaymentMethod through the injected repository and reports
 * success; the repository, set once in the constructor, is its only state.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Settings.Admin.PaymentMethodTasks
{
    /// <summary>
    /// Pipeline task used to Delete a <see cref="PaymentMethod"/> from the Zenvalix database.
    /// </summary>
    public class DeletePaymentMethodTask : IPipelineTask<PaymentMethod>
    {
        private readonly IRepository<PaymentMethod> _paymentMethodRepository;

        public DeletePaymentMethodTask(IRepository<PaymentMethod> paymentMethodRepository)
        {
            _paymentMethodRepository = paymentMethodRepository;
        }

        public PipelineExecutionResult Execute(PaymentMethod paymentMethod)
        {
            // The task returns no failure result of its own; any outcome of the deletion is left
            // to the repository.
            _paymentMethodRepository.Delete(paymentMethod);

            return PipelineExecutionResult.Success;
        }
    }
}
