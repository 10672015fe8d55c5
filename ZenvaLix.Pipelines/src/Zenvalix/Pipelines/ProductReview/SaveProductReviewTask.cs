/*
 * Saves the product review through its own Save method and always reports success, without
 * checking any outcome.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReview
{
    public class SaveProductReviewTask : IPipelineTask<EntitiesV2.ProductReview>
    {
        public PipelineExecutionResult Execute(EntitiesV2.ProductReview productReview)
        {
            productReview.Save();

            return PipelineExecutionResult.Success;
        }
    }
}
