/*
 * Binds the generic Pipeline base to remove-shipment request and result args. The task array and
 * logging service it receives go straight to the base, so the class adds no behavior of its own.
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
