/*
 * Handles a POST that changes a product review comment's approval, using the id and action query
 * string values. It saves the review and then runs the product review comment pipeline on it.
 */
using System;
using System.Web;
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public class ProductReviewCommentHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            // Only a POST (the review list's buttons) changes the approval.
            if (context.Request.HttpMethod != "POST")
                return;

            string id = context.Request.QueryString["id"];
            string action = context.Request.QueryString["action"];

            // Convert.ToInt32 turns a missing id (null) into 0 and throws a FormatException on
            // non-numeric text.
            int reviewId = Convert.ToInt32(id);

            var review = ProductReviewComment.Get(reviewId);

            // The action is compared with the status enum names, such as "Approved". Any other
            // value leaves the approval unchanged, but the review is still saved and the pipeline
            // still runs.
            if (action == global::ZenvaLix.Catalog.Status.ProductReviewStatusCode.Approved.ToString()) 
            {
                review.Approve();
            }
            else if (action == global::ZenvaLix.Catalog.Status.ProductReviewStatusCode.Unapproved.ToString())
            {
                review.Unapprove();
            }

            review.Save();

            global::ZenvaLix.Catalog.ProductReviewService productReviewService = ObjectFactory.Instance.Resolve<global::ZenvaLix.Catalog.ProductReviewService>();
            // The pipeline runs after Save, so it gets the review with its updated approval
            // already saved.
            productReviewService.ExecuteProductReviewCommentPipeline(review);
        }

        public bool IsReusable
        {
            // Returns false, so ASP.NET does not reuse one handler instance across requests.
            get { return false; }
        }
    }
}
