/*
 * Supplies the single context-menu action that sorts the product catalogs of a catalog group.
 * JsSource resolves the SortProductCatalogs.aspx path and returns a script that defines
 * sortProductCatalogs. That function opens the page in a modal window with the selected tree
 * node's id, and JsFunctionName is the call expression for it.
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
	/// Responsible for sorting the product catalogs of a product catalog group
	/// </summary>
	public class ProductCatalogSortAction : AbstractSortAction, IAction
	{
		private static readonly ProductCatalogSortAction instance = new ProductCatalogSortAction();

		public static ProductCatalogSortAction Instance
		{
			get { return instance; }
		}

		private ProductCatalogSortAction()
		{
		}

		public string Alias
		{
			get
			{
				return "Sort catalogs";
			}
		}

		public string JsFunctionName
		{
			get { return "sortProductCatalogs()"; }
		}

		public string JsSource
		{
			get
			{
				return GetJsSource4_1();
			}
		}

		private string GetJsSource4_1()
		{
			// Looked up through ObjectFactory on every JsSource read, so it uses the current
			// IUrlResolver registration.
			var productCatalogSortPath = ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/catalog/SortProductCatalogs.aspx");

			var result = new StringBuilder();
			result.AppendLine("function sortProductCatalogs(){");
			// For a node with id 9 the dialog opens P?id=9, where P is the resolved path; the id
			// is read in the browser when the item is clicked.
			result.AppendLine("UmbClientMgr.openModalWindow('{0}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort', true, 600, 450);".FormatWith(productCatalogSortPath));
			result.AppendLine("}");

			return result.ToString();
		}

		public char Letter
		{
			get { return 'ý'; }
		}
	}
}
