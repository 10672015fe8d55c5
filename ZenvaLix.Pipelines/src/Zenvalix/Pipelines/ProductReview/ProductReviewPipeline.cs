/*
 * Product review pipeline that passes its task array and logging service straight to the Pipeline
 * base constructor.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReview
{
    public class ProductReviewPipeline : Pipeline<EntitiesV2.ProductReview>
    {
        public ProductReviewPipeline(IPipelineTask<EntitiesV2.ProductReview>[] tasks, Infrastructure.Logging.ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
