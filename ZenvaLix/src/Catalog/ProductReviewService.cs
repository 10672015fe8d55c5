/*
 * Runs a review or review comment through its named pipeline and hands back the same object on
 * success, or null when the pipeline reports Error.
 */
namespace ZenvaLix.Catalog
{
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Pipelines;

    public class ProductReviewService
    {
        public virtual ProductReview ExecuteProductReviewPipeline(ProductReview productReview)
        {
            // Any result other than Error counts as success, so the returned object carries
            // whatever changes the pipeline made to it.
            if (PipelineFactory.Create<ProductReview>("ProductReview").Execute(productReview) != PipelineExecutionResult.Error)
            {
                return productReview;
            }

            return null;
        }

        public virtual ProductReviewComment ExecuteProductReviewCommentPipeline(ProductReviewComment productReviewComment)
        {
            if (PipelineFactory.Create<ProductReviewComment>("ProductReviewComment").Execute(productReviewComment) != PipelineExecutionResult.Error)
            {
                return productReviewComment;
            }

            return null;
        }
    }
}
