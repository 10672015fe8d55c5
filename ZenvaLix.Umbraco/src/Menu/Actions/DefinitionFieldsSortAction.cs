using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /settings/definitions/SortDefinitionFields.aspx page for the node whose context menu was used.
    /// </summary>
    public class DefinitionFieldsSortAction : AbstractAction, IAction
    {
        public static readonly DefinitionFieldsSortAction Instance = new DefinitionFieldsSortAction();

        public string Alias
        {
            get { return "sort"; }
        }

        public string JsFunctionName
        {
            get { return "sortDefinitionFields()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/settings/definitions/SortDefinitionFields.aspx", "&mode=1"); }
        }
    }
}
