/*
 * Code-behind for a user control whose page load handler is empty, so it adds no server-side
 * logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Controls
{
    public partial class ValidationSummaryDisplay : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
