/*
 * Code-behind for a page whose load handler is empty; the page holds a form and an installer
 * control declared alongside it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Install
{
    public partial class InstallPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
