using Zenvalix.Infrastructure.Logging;
using Zenvalix.Pipelines.GetProduct;

namespace Zenvalix.Pipelines.Catalog.GetProduct
{
    /// <summary>
    /// Runs the product lookup tasks, which the container supplies, in the order they are given,
    /// with logging from the base pipeline.
    /// </summary>
    public class GetProductPipeline : Pipeline<IPipelineArgs<GetProductRequest, GetProductResponse>>
    {
        public GetProductPipeline(IPipelineTask<IPipelineArgs<GetProductRequest, GetProductResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
