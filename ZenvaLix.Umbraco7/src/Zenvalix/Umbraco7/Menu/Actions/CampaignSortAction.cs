/*
 * Supplies the context-menu action that opens the campaign sort dialog for a website. JsSource
 * resolves the SortCampaigns.aspx path and returns a script that defines sortCampaigns. That
 * function opens the page in a modal window with the selected tree node's id. JsFunctionName is
 * the call expression for that same function.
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
	/// Responsible for sorting the campaigns of a website
	/// </summary>
	public class CampaignSortAction : AbstractSortAction, IAction
	{
		/// <summary>
		/// The single instance; the private constructor stops other code from creating more.
		/// </summary>
		private static readonly CampaignSortAction instance = new CampaignSortAction();

		private CampaignSortAction() { }

		public string Alias
		{
			get
			{
				return "Sort Campaigns";
			}
		}

		public static CampaignSortAction Instance
		{
			get { return instance; }
		}

		public string JsFunctionName
		{
			get { return "sortCampaigns()"; }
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
			get { return '±'; }
		}

		private string GetJsSource4_1()
		{
			var campaignSortPath = ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/marketing/SortCampaigns.aspx");

			var result = new StringBuilder();
			result.AppendLine("function sortCampaigns(){");
            // The id is added in the browser when the menu item is clicked; a node with id 42
            // opens P?id=42, where P is the resolved path.
            result.AppendLine("UmbClientMgr.openModalWindow('{0}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);".FormatWith(campaignSortPath));
			result.AppendLine("}");

			return result.ToString();
		}
	}
}
