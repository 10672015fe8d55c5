/*
 * Binds the product's review list on the first request only, and supplies localized text for when
 * no reviews exist.
 */
using System;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditProductReview : ViewEnabledControl<IEditProductView>
    {
        protected ProductReviewList ProductReviewList;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!IsPostBack)
            {
                DataBind();
            }
        }

        public string NoReviewText
        {
            // If the resource key is absent, the lookup returns null and ToString throws.
            get { return GetLocalResourceObject("NoReviewText").ToString(); }
        }
    }
}
