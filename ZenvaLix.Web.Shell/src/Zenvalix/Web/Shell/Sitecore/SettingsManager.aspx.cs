/*
 * Page class deriving from System.Web.UI.Page with an empty load handler, so the markup renders
 * unchanged.
 */
using System;
using System.Web.UI;


namespace ZenvaLix.Web.Shell.Sitecore
{
    public class SettingsManager : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
