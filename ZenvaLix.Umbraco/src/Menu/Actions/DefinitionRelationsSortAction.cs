using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /settings/definitions/SortDefinitionRelations.aspx page for the node whose context menu was used.
    /// </summary>
    public class DefinitionRelationsSortAction : AbstractAction, IAction
    {
        public static readonly DefinitionRelationsSortAction Instance = new DefinitionRelationsSortAction();

        public string Alias
        {
            get { return "Sort Parent Definitions"; }
        }

        public string JsFunctionName
        {
            get { return "sortDefinitionRelations()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/settings/definitions/SortDefinitionRelations.aspx"); }
        }
    }
}
