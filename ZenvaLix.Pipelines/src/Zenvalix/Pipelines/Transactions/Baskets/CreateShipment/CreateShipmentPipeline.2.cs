/*
 * Binds the generic Pipeline base to create-shipment request and result args. The task array and
 * logging service it receives go straight to the base, so the class adds no behavior of its own.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class CreateShipmentPipeline : Pipeline<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        public CreateShipmentPipeline(IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
