using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /settings/definitions/SortDefinitionFields.aspx page for the node whose context menu was used.
    /// </summary>
    public class ProductDefinitionFieldsSortAction : AbstractAction, IAction
    {
        public static readonly ProductDefinitionFieldsSortAction Instance = new ProductDefinitionFieldsSortAction();

        public string Alias
        {
            get { return "sort"; }
        }

        public string JsFunctionName
        {
            get { return "sortProductDefinitionFields()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/settings/definitions/SortDefinitionFields.aspx", "&mode=0"); }
        }
    }
}
