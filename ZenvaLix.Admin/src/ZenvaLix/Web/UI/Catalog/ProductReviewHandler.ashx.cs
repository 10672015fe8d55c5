/*
 * Changes one product review's approval status for a POST from a user allowed to delete products
 * in the current catalog, then saves it.
 */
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
    /// Sets a product review's approval from the query string (id, action); only a POST (the review
    /// list's buttons) changes it. Unlike the comment handler, no pipeline runs afterward.
    /// </summary>
    public class ProductReviewHandler : IHttpHandler
    {
        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            var productReviewId = context.Request.QueryString["id"];
            var action = context.Request.QueryString["action"];

            // Convert.ToInt32 turns a missing id into 0 and throws on a non-numeric one, before
            // the method or permission is checked.
            int reviewId = Convert.ToInt32(productReviewId);

            if(context.Request.HttpMethod == "POST" && CanEditProduct())
            {
                var productReview = ProductReview.Get(reviewId);

                // An action other than the two status names changes nothing, but the review is
                // still saved.
                if (action == ProductReviewStatusCode.Approved.ToString())
                {
                    productReview.Approve();
                }
                else if (action == ProductReviewStatusCode.Unapproved.ToString())
                {
                    productReview.Unapprove();
                }

                productReview.Save();
            }

        }

        /// <summary>
        /// Permission comes from the product-delete check on the catalog that the catalog context
        /// reports as current.
        /// </summary>
        private bool CanEditProduct()
        {
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            var catalogContext = ObjectFactory.Instance.Resolve<ICatalogContext>();
            return securityService.CanDeleteProduct(catalogContext.CurrentCatalog);
        }

        public bool IsReusable
        {
            get { return false; }
        }

        #endregion
    }
}
