/*
 * Reorders a set of categories with a Sorter control, saves each reordered category and refreshes
 * the client. The query-string id has the form "Mode_Number". Mode "Category" selects the
 * non-deleted children of that category; any other mode selects the non-deleted root categories of
 * the catalog with that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
	public class SortCategories : ProtectedPage
	{
		protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter Sorter;

		/// <summary>
		/// For id=Category_12 this gives 12; it throws if id is missing, has no underscore or is
		/// not numeric after it.
		/// </summary>
		public int Id { get { return Convert.ToInt32(Request.QueryString["id"].Split('_')[1]); } }
		public string Mode { get { return Request.QueryString["id"].Split('_')[0]; } }
		protected IEnumerable<Category> Categories 
		{
			get
			{
				if(Mode == "Category")
				{
					return Category.All().Where(x => x.ParentCategory.CategoryId == Id && x.Deleted == false).ToList();
				}
				return ProductCatalog.Get(Id).GetRootCategories().Where(x => x.Deleted == false);
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// The handler is attached on every request so the Sorter can raise Save during a
			// postback.
			Sorter.Save += SorterSave;

			if(!IsPostBack)
			{
				Sorter.DataBind();
			}
		}

		private void SorterSave(object sender, EntityCommandEventArgs<IList<ISortable>> e)
		{
			// Categories is queried again here, UpdateSortOrder applies the order submitted in
			// e.Entity, and each category it returns is saved.
			Categories.ToList().UpdateSortOrder(e.Entity).ForEach(x => x.Save());
			Sorter.DataBind();

			// The script refreshes the tree, shows the feedback bubble and closes modal windows.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(
				JavaScriptFactory.RefreshTree(),
				JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
				JavaScriptFactory.CloseModalWindowFunction(),
				JavaScriptFactory.CloseModalWindowFunction()));
		}
	}
}
