using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /catalog/SortCategories.aspx page for the node whose context menu was used.
    /// </summary>
    public class CategorySortAction : AbstractAction, IAction
    {
        public static readonly CategorySortAction Instance = new CategorySortAction();

        public string Alias
        {
            get { return "Sort categories"; }
        }

        public string JsFunctionName
        {
            get { return "sortCategory()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/catalog/SortCategories.aspx"); }
        }
    }
}
