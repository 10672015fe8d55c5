/*
 * Code-behind for a user control whose Page_Load does nothing.
 */
using System;

namespace ZenvaLix.Web.UI.ZenvaLix.LandingPages
{
    public class StartPageWidgets : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
