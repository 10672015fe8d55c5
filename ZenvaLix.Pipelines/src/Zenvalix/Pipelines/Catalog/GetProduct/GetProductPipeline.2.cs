/*
 * Concrete pipeline type over product lookup request and response args; its constructor only
 * forwards the given tasks and logging service to the base Pipeline.
 */
namespace ZenvaLix.Pipelines.Catalog.GetProduct
{
    using ZenvaLix.Infrastructure.Logging;
    using ZenvaLix.Pipelines.GetProduct;

    public class GetProductPipeline : Pipeline<IPipelineArgs<GetProductRequest, GetProductResponse>>
    {
        public GetProductPipeline(IPipelineTask<IPipelineArgs<GetProductRequest, GetProductResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
