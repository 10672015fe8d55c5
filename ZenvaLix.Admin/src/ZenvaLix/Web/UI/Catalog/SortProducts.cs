/*
 * Reorders the products of one category with a Sorter control. The category comes from the number
 * after the underscore in the query-string id. Relations selects the category-product relations
 * for that category. On save, UpdateSortOrder applies the submitted order, the Sorter is bound
 * again, and a script shows feedback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Runtime;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Catalog
{
	public class SortProducts : ProtectedPage
	{
		protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter Sorter;

		public Category Category
		{
			get
			{
				// Category.Get runs on every access of this property.
				return Category.Get(Id);
			}
		}
		/// <summary>
		/// For id=Category_7 this gives 7; a missing id, no underscore or a non-numeric suffix
		/// throws.
		/// </summary>
		public int Id { get { return Convert.ToInt32(Request.QueryString["id"].Split('_')[1]); } }
		protected IEnumerable<CategoryProductRelation> Relations 
		{
			get
			{
				return CategoryProductRelation.All().Where(x => x.Category == Category);
			}
		}
		protected void Page_Load(object sender, EventArgs e)
		{
			// Attached on every request so that Save is raised during the postback.
			Sorter.Save += SorterOnSave;

			if( !IsPostBack )
			{
				Sorter.DataBind();
			}
		}

		private void SorterOnSave(object sender, EntityCommandEventArgs<IList<ISortable>> entityCommandEventArgs)
		{
			// Save is called only when the result is non-empty, and then only on its first
			// element.
			var relations = Relations.ToList().UpdateSortOrder(entityCommandEventArgs.Entity);
			if (relations.Any())
			{
				relations.First().Save();
			}
			
			Sorter.DataBind();

			// The script shows the feedback bubble and closes modal windows; it does not refresh
			// the tree.
			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(
				JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
				JavaScriptFactory.CloseModalWindowFunction(),
				JavaScriptFactory.CloseModalWindowFunction()));
		}
	}
}
