/*
 * User control whose code-behind has only an empty load handler and adds no behavior.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
    public class OrdersStartPageWidgets : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
