/*
 * Binds the review list to the view's reviews requiring attention on every Page_Load, including
 * postbacks, and supplies localized text for when there are none.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditProductReviewGroup : ViewEnabledControl<IEditProductCatalogGroupView>
    {
        protected ProductReviewList ProductReviewList;
        protected void Page_Load(object sender, EventArgs e)
        {
            ProductReviewsNewAndAbuse();
        }

        protected void ProductReviewsNewAndAbuse()
        {
            // The source is set before DataBind is called, because binding reads whatever
            // DataSource holds at that moment.
            this.ProductReviewList.DataSource = View.ProductReviewsRequiringAttention;
            this.ProductReviewList.DataBind();
        }

        public string NoReviewText
        {
            // If the resource key is absent, the lookup returns null and ToString throws.
            get { return GetLocalResourceObject("NoReviewText").ToString(); }
        }
    }
}
