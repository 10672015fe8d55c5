/*
 * Code-behind whose load handler is empty; all of its behaviour comes from the markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Controls
{
    public class UmbracoContentPickerProxy : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
