/*
 * Defines a single shared context-menu action that opens a modal sort page for the tree node it
 * was invoked on. Its JsSource supplies the script and JsFunctionName names the call to it.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
	public class ProductDefinitionRelationsSortAction :AbstractAction, IAction
	{
		private static readonly ProductDefinitionRelationsSortAction instance = new ProductDefinitionRelationsSortAction();
		public static ProductDefinitionRelationsSortAction Instance
		{
			get
			{
				return instance;
			}
		}

		public char Letter { get { return 'ß'; } }
		public bool ShowInNotifier { get { return true; } }
		public bool CanBePermissionAssigned { get { return false; } }

		public string Icon
		{
			get { return ".sprSort"; }
		}

		public string Alias
		{
			get { return "Sort Parent Definitions"; }
		}

		/// <summary>
		/// Must name the function that JsSource defines, including the call parentheses, or the
		/// menu item calls nothing.
		/// </summary>
		public string JsFunctionName
		{
			get { return "sortProductDefinitionRelations()"; }
		}

		public string JsSource
		{
			get
			{
				var javascript = new StringBuilder();
				javascript.AppendLine("function sortProductDefinitionRelations(){");
				// The action node's nodeId becomes the page's id query parameter; the modal is
				// titled Sort and sized 600 by 450.
				javascript.AppendLine("UmbClientMgr.openModalWindow('/umbraco/zenvalix/settings/definitions/SortProductDefinitionRelations.aspx?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);");
				javascript.AppendLine("}");

				return javascript.ToString();
			}
		}
	}
}
