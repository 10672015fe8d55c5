/*
 * Code-behind for a user control whose page load does nothing.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PelbeRen.Umbraco.ZenvaLix.Controls
{
    public class UmbracoContentPickerProxy : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
    }
}
