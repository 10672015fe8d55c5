/*
 * Saves the product review comment through its own Save method and reports success no matter what
 * the save does.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReviewComment
{
    public class SaveProductReviewCommentTask : IPipelineTask<EntitiesV2.ProductReviewComment>
    {
        public PipelineExecutionResult Execute(EntitiesV2.ProductReviewComment productReviewComment)
        {
            productReviewComment.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
