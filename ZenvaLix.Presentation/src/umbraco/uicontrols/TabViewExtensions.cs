/*
 * Reads which tab of a TabView was active from the posted hidden field named after the tab view's
 * client id.
 */
using System;
using System.Web;
using System.Web.SessionState;
using umbraco.uicontrols;

namespace umbraco.uicontrols
{
    public static class TabViewExtensions
    {

        public static int? GetActiveTabFromHiddenField(this TabView tabView)
        {
            if (tabView == null)
                throw new ArgumentNullException("tabView");

            string activeTab = string.Format("{0}_activetab", tabView.ClientID);

            var activeTabValue = HttpContext.Current.Request[activeTab];

            if(string.IsNullOrEmpty(activeTabValue))
                return null;

            // Strips the "<ClientID>_tab" prefix, so "tv_tab3" gives 3. A missing field gives
            // null, a bare prefix gives 0, and a non-numeric remainder makes Int32.Parse throw.
            string tabPageIndex = activeTabValue.Replace(tabView.ClientID + "_tab", "");

            if (string.IsNullOrEmpty(tabPageIndex))
                return 0;
            
            return Int32.Parse(tabPageIndex);
        }

    }
}
