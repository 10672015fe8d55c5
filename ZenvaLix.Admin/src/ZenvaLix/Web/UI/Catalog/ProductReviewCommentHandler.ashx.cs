using System;
using System.Web;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Status;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.UI.Catalog
{
    /// <summary>
    /// Sets a review comment's approval from the query string (id, action) and then runs the
    /// comment pipeline; only a POST (the review list's buttons) changes it.
    /// </summary>
    public class ProductReviewCommentHandler : IHttpHandler
    {
        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            var productReviewCommentId = context.Request.QueryString["id"];
            var action = context.Request.QueryString["action"];

            // The comment is loaded before the permission check. A missing or non-numeric id makes
            // Convert.ToInt32 return 0 or throw.
            ProductReviewComment productReviewComment = ProductReviewComment.Get(Convert.ToInt32(productReviewCommentId));

            // Moderation is gated on a POST and the product-delete permission for the current catalog.
            if (context.Request.HttpMethod == "POST" && CanEditProduct())
            {
                if (action == ProductReviewStatusCode.Approved.ToString())
                {
                    productReviewComment.Approve();
                }
                else if (action == ProductReviewStatusCode.Unapproved.ToString())
                {
                    productReviewComment.Unapprove();
                }

                // The comment is saved and the pipeline runs even when action matches neither
                // status name.
                productReviewComment.Save();
                var productReviewService = ObjectFactory.Instance.Resolve<ProductReviewService>();
                productReviewService.ExecuteProductReviewCommentPipeline(productReviewComment);
            }
        }

        public bool IsReusable
        {
            get { return false; }
        }

        #endregion

        private bool CanEditProduct()
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var catalogContext = ObjectFactory.Instance.Resolve<ICatalogContext>();
            return securityService.CanDeleteProduct(catalogContext.CurrentCatalog);
        }
    }
}
