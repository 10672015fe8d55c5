/*
 * Each load, postbacks included, binds the reviews the view marks as requiring attention to the
 * review list.
 */
using ZenvaLix.Presentation.Views.Catalog;
using System;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class EditProductReviewGroup : global::ZenvaLix.Presentation.Web.ViewEnabledControl<IEditProductCatalogGroupView>
    {
		protected void Page_Load(object sender, EventArgs e)
		{
			ProductReviewsNewAndAbuse();
		}

		protected void ProductReviewsNewAndAbuse()
		{
			ProductReviewList.DataSource = this.View.ProductReviewsRequiringAttention;
			ProductReviewList.DataBind();
		}
    }
}
