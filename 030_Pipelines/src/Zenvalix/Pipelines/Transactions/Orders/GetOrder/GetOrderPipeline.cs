using Zenvalix.Infrastructure.Logging;
using Zenvalix.Pipelines.GetOrder;

namespace Zenvalix.Pipelines.Transactions.Orders.GetOrder
{
    /// <summary>
    /// Runs the given tasks in order to load an order into the response.
    /// </summary>
    public class GetOrderPipeline : Pipeline<IPipelineArgs<GetOrderRequest, GetOrderResponse>>
    {
        public GetOrderPipeline(IPipelineTask<IPipelineArgs<GetOrderRequest, GetOrderResponse>>[] tasks,
                                ILoggingService loggingService)
            : base(tasks, loggingService)
        {
        }
    }
}
