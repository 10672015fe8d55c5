/*
 * Gives a product review with no status a starting status: approved if its catalog group does not
 * require approval, otherwise new.
 */
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReview
{
    public class AutoApproveByProductCatalogGroupSettingTask : IPipelineTask<EntitiesV2.ProductReview>
    {
        public PipelineExecutionResult Execute(EntitiesV2.ProductReview productReview)
        {
            // A review that already has a status keeps it.
            if (productReview.ProductReviewStatus == null)
            {
                if (!productReview.ProductCatalogGroup.ProductReviewsRequireApproval)
                {
                    productReview.Approve();
                }
                else
                {
                    productReview.New();
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
