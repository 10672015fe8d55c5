/*
 * Supplies the context-menu action that opens the campaign item sort dialog. JsSource builds a
 * script that defines sortCampaignItems. That function opens the resolved SortCampaignItems.aspx
 * page in a modal window, passing the id of the tree node the menu was opened on. JsFunctionName
 * returns the matching call expression, so both strings must name the same function.
 */
using System.Text;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Umbraco7.Web;
using ZenvaLix.Extensions;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
	/// <summary>
	/// Responsible for sorting the campaign items of a campaign
	/// </summary>
	public class CampaignItemSortAction : AbstractSortAction, IAction
	{
		/// <summary>
		/// Created once, when the type initializes; the private constructor leaves Instance as the
		/// only way to get this action.
		/// </summary>
		private static readonly CampaignItemSortAction instance = new CampaignItemSortAction();

		private CampaignItemSortAction() { }

		public string Alias
		{
			get
			{
				return "Sort Campaign Items";
			}
		}

		public static CampaignItemSortAction Instance
		{
			get { return instance; }
		}

		public string JsFunctionName
		{
			get { return "sortCampaignItems()"; }
		}

		public string JsSource
		{
			get
			{
				return GetJsSource4_1();
			}
		}

		public char Letter
		{
			get { return 'µ'; }
		}

		private string GetJsSource4_1()
		{
			// Resolved on every JsSource read, so the path follows whatever IUrlResolver is
			// registered at that moment.
			var campaignItemSortPath = ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/marketing/SortCampaignItems.aspx");

			var result = new StringBuilder();
			result.AppendLine("function sortCampaignItems(){");
            result.AppendLine("UmbClientMgr.openModalWindow('{0}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);".FormatWith(campaignItemSortPath));
			result.AppendLine("}");

			return result.ToString();
		}
	}
}
