/*
 * Product review comment pipeline whose constructor only forwards the task array and logging
 * service to the Pipeline base class.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReviewComment
{
    public class ProductReviewCommentPipeline : Pipeline<EntitiesV2.ProductReviewComment>
    {
        public ProductReviewCommentPipeline(IPipelineTask<EntitiesV2.ProductReviewComment>[] tasks, Infrastructure.Logging.ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
