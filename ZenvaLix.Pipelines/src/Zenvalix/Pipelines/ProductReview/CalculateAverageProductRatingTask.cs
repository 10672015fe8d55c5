/*
 * Recomputes the product's average rating from its reviews that have a rating and are approved,
 * and stores the result on the product.
 */
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
namespace ZenvaLix.Pipelines.ProductReview
{
    public class CalculateAverageProductRatingTask : IPipelineTask<EntitiesV2.ProductReview>
    {
        public PipelineExecutionResult Execute(EntitiesV2.ProductReview productReview)
        {
            int numberOfRatings = 0;
            int sumOfAllRatings = 0;

            foreach (EntitiesV2.ProductReview review in productReview.Product.ProductReviews)
            {
                if (ReviewShouldCountAgainstOverallRating(review))
                {
                    sumOfAllRatings += review.Rating.Value;
                    ++numberOfRatings;
                }
            }

            // The integer sum is cast to double before dividing, so ratings 4 and 5 give 4.5
            // rather than 4. With no counted reviews the rating is null.
            productReview.Product.Rating = (numberOfRatings > 0 ? (double?)sumOfAllRatings / numberOfRatings : null);

            return PipelineExecutionResult.Success;
        }

        private bool ReviewShouldCountAgainstOverallRating(EntitiesV2.ProductReview review)
        {
            // Reviews without a rating never count. Rated ones count only when their status name
            // equals the Approved code's name.
            if (review.Rating.HasValue)
            {
                return review.ProductReviewStatus.Name == ZenvaLix.Catalog.Status.ProductReviewStatusCode.Approved.ToString();
            }
            else
            {
                return false;
            }
        }
    }
}
