/*
 * Gives a product review comment with no status a starting status from the parent review's catalog
 * group setting: approved if approval is not required, otherwise new.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReviewComment
{
    public class AutoApproveByProductCatalogGroupSettingTask : IPipelineTask<EntitiesV2.ProductReviewComment>
    {
        public PipelineExecutionResult Execute(EntitiesV2.ProductReviewComment productReviewComment)
        {
            // A comment that already has a status keeps it.
            if (productReviewComment.ProductReviewStatus == null)
            {
                if (!productReviewComment.ProductReview.ProductCatalogGroup.ProductReviewsRequireApproval)
                {
                    productReviewComment.Approve();
                }
                else
                {
                    productReviewComment.New();
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
