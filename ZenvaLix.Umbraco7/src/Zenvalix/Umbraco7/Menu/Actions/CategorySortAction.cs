/*
 * Supplies the single context-menu action that sorts the sub categories of a category. JsSource
 * resolves the SortCategories.aspx path through IUrlResolver and returns a script that defines
 * sortCategory. That function opens the page in a modal window with the selected tree node's id.
 * JsFunctionName names the same function, so the two must change together.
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
    /// Responsible for performing a sorting of the sub categories of a category
    /// </summary>
    public class CategorySortAction : AbstractSortAction, IAction
    {
        private static readonly CategorySortAction instance = new CategorySortAction();

        public static CategorySortAction Instance
        {
            get { return instance; }
        }

        private CategorySortAction()
        {
        }

        public string Alias
        {
            get
            {
                return "Sort categories";
            }
        }

        public string JsFunctionName
        {
            get { return "sortCategory()"; }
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
            // Resolved again on each JsSource read rather than cached.
            var categorySortPath = ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/catalog/SortCategories.aspx");

            var result = new StringBuilder();
            result.AppendLine("function sortCategory(){");
            // The node id is appended in the browser at click time; a node with id 5 opens P?id=5,
            // where P is the resolved path.
            result.AppendLine("UmbClientMgr.openModalWindow('{0}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);".FormatWith(categorySortPath));
            result.AppendLine("}");

            return result.ToString();
        }

        public char Letter
        {
            get { return 'ù'; }
        }
    }
}
