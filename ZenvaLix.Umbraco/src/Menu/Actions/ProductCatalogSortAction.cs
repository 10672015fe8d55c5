using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /catalog/SortProductCatalogs.aspx page for the node whose context menu was used.
    /// </summary>
    public class ProductCatalogSortAction : AbstractAction, IAction
    {
        public static readonly ProductCatalogSortAction Instance = new ProductCatalogSortAction();

        public string Alias
        {
            get { return "Sort catalogs"; }
        }

        public string JsFunctionName
        {
            get { return "sortProductCatalogs()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/catalog/SortProductCatalogs.aspx"); }
        }
    }
}
