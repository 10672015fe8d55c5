/*
 * Binds the generic Pipeline base to create-shipment args; the tasks and logging service pass
 * straight to the base constructor.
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
