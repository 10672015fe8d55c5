/*
 * Binds the generic Pipeline base to remove-shipment args; the tasks and logging service pass
 * straight to the base constructor.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.RemoveShipment
{
    public class RemoveShipmentPipeline : Pipeline<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>
    {
        public RemoveShipmentPipeline(IPipelineTask<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
