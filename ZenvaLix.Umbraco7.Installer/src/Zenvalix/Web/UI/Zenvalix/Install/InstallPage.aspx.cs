/*
 * Code-behind for the install page; its load handler does nothing.
 */
using System;

namespace ZenvaLix.Web.UI.ZenvaLix.Install
{
    public partial class InstallPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
