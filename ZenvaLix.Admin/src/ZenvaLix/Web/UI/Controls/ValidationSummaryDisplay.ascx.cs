/*
 * Code-behind with only an empty load handler.
 */
using System;

namespace ZenvaLix.Web.UI.Controls
{
    public class ValidationSummaryDisplay : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
