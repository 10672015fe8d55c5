/*
 * Sets a product review's approval from the query string's id and action on a POST request, saves
 * the review, then runs the review pipeline on it.
 */
using System.Web;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Status;
using ZenvaLix.Infrastructure;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Catalog
{
    public class ProductReviewHandler : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            // Only a POST (the review list's buttons) changes the approval.
            if (context.Request.HttpMethod != "POST")
                return;

            string id = context.Request.QueryString["id"];
            string action = context.Request.QueryString["action"];

            // A missing id converts to 0, and a non-numeric id throws FormatException.
            int productReviewId = System.Convert.ToInt32(id);
            ProductReview productReview = ProductReview.Get(productReviewId); ;

            // Any action other than the two status names leaves the approval as it is, but the
            // review is still saved and run through the pipeline.
            if (action == ProductReviewStatusCode.Approved.ToString())
            {
                productReview.Approve();

            }
            else if (action == ProductReviewStatusCode.NotApproved.ToString())
            {
                productReview.Unapprove();
            }
            
            productReview.Save();

            ProductReviewService service = ObjectFactory.Instance.Resolve<ProductReviewService>();
            service.ExecuteProductReviewPipeline(productReview);
        }

        /// <summary>
        /// False tells ASP.NET not to reuse this instance for other requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
