using ZenvaLix.Umbraco.Web;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// The base of the section's own context-menu actions, which open a page of the console in the host's modal window
    /// for the node whose menu was used.
    /// </summary>
    public abstract class AbstractAction
    {
        /// <summary>
        /// The script of the function (such as "sortCampaigns()") that opens the page with the node's id and the query's
        /// other parameters (such as "&amp;mode=1").
        /// </summary>
        protected static string OpenModalWindowFunction(string functionName, string localUrl, string query = "")
        {
            return string.Format("function {0}{{\nUmbClientMgr.openModalWindow('{1}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId + '{2}', 'Sort',true,600,450);\n}}\n",
                functionName, new WebPath().ResolveUrl(localUrl), query);
        }
    }
}
