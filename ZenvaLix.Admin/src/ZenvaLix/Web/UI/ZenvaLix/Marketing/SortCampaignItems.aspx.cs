/*
 * Lets an admin reorder the items of one campaign with a Sorter control. When Sorter raises Save,
 * the posted order is applied to the campaign's items, each item is saved and the sorter is
 * rebound. The page then registers a script that refreshes the tree, shows a feedback bubble and
 * closes modal windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Web.UI.Controls;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
	public class SortCampaignItems : ProtectedPage
	{
		protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter Sorter;

		public int CampaignId
		{
			get
			{
				// The id query value is split on '_'; for example, "campaign_7" yields 7, and a
				// value with no underscore throws.
				return Convert.ToInt32(Request.QueryString["id"].Split('_')[1]);
			}
		}

		public Campaign Campaign
		{
			get
			{
				return Campaign.Get(CampaignId);
			}
		}

		public IList<CampaignItem> CampaignItems
		{
			get
			{
				// Queried again on each access, so Sorter_Save works with the current items.
				return CampaignItem.All().Where(x => x.Campaign.CampaignId == CampaignId).ToList();
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// The sorter is bound on every request, postbacks included.
			Sorter.DataBind();

			Sorter.Save += Sorter_Save;
		}

		void Sorter_Save(object sender, EntityCommandEventArgs<IList<ISortable>> entityCommandEventArgs)
		{
			CampaignItems
				.UpdateSortOrder(entityCommandEventArgs.Entity)
					.ForEach(x => x.Save());
			Sorter.DataBind();

			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(
					JavaScriptFactory.RefreshTree(),
					JavaScriptFactory.ShowSpeechBubbleFunction(true, GetLocalResourceObject("FeedbackHeader").ToString(), GetLocalResourceObject("FeedbackBody").ToString()),
					JavaScriptFactory.CloseModalWindowFunction(),
					JavaScriptFactory.CloseModalWindowFunction()));
		}
	}
}
