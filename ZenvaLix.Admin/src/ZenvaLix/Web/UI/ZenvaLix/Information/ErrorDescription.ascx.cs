/*
 * Code-behind for a user control whose Page_Load does nothing.
 */
using System;

namespace ZenvaLix.Web.UI.ZenvaLix.Information
{
    public class ErrorDescription : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
