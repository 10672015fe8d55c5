/*
 * User control code-behind with no logic; its load handler is empty.
 */
using System;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings.Apps
{
    public class InstallApp : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
