/*
 * Code-behind for a user control whose load handler does nothing.
 */
using System;

namespace ZenvaLix.Umbraco7.Installer
{
    public partial class PostInstaller : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
