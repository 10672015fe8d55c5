using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /catalog/SortProducts.aspx page for the node whose context menu was used.
    /// </summary>
    public class ProductSortAction : AbstractAction, IAction
    {
        public static readonly ProductSortAction Instance = new ProductSortAction();

        public string Alias
        {
            get { return "Sort products"; }
        }

        public string JsFunctionName
        {
            get { return "sortProducts()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/catalog/SortProducts.aspx"); }
        }
    }
}
