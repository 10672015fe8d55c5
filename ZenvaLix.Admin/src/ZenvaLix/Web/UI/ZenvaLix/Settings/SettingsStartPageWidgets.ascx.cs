/*
 * User control for the settings start page widgets. Its Page_Load is empty, so no code adds
 * anything on load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.ZenvaLix.Settings
{
    public partial class SettingsStartPageWidgets : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
