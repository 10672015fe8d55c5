/*
 * Pipeline type for product lookups that adds no logic. It only forwards the injected task array
 * and logging service to the Pipeline base constructor.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.GetProduct;

namespace ZenvaLix.Pipelines.Catalog.GetProduct
{
    public class GetProductPipeline : Pipeline<IPipelineArgs<GetProductRequest, GetProductResponse>>
    {
        public GetProductPipeline(IPipelineTask<IPipelineArgs<GetProductRequest, GetProductResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
