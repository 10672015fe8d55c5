// Stand-in for Umbraco 7's standard context-menu actions (umbraco.BusinessLogic.Actions; a CMS host, not rebuilt): one
// instance of each, named by what it does in the back office.
using umbraco.interfaces;

namespace umbraco.BusinessLogic.Actions
{
    public class ActionNew : IAction
    {
        public static readonly ActionNew Instance = new ActionNew();

        public string Alias
        {
            get { return "create"; }
        }
    }

    public class ActionDelete : IAction
    {
        public static readonly ActionDelete Instance = new ActionDelete();

        public string Alias
        {
            get { return "delete"; }
        }
    }

    public class ActionRefresh : IAction
    {
        public static readonly ActionRefresh Instance = new ActionRefresh();

        public string Alias
        {
            get { return "refreshNode"; }
        }
    }

    /// <summary>The line between two groups of a context menu.</summary>
    public class ContextMenuSeperator : IAction
    {
        public static readonly ContextMenuSeperator Instance = new ContextMenuSeperator();

        public string Alias
        {
            get { return "contextMenuSeperator"; }
        }
    }
}
