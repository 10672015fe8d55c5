/*
 * Binds the product's reviews, taken from the control's view, to the review list control on every
 * page load, postbacks included.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public class EditProductReview : ViewEnabledControl<IEditProductView>
    {
        protected ProductReviewList ProductReviewList;

        protected void Page_Load(object sender, EventArgs e)
        {
            ProductReviewList.DataSource = View.Product.ProductReviews;
            ProductReviewList.DataBind();
        }
    }
}
