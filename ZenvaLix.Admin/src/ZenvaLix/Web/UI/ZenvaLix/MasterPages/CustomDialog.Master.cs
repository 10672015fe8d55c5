/*
 * Master page for dialogs that declares a form and content placeholders for the head, a dialog
 * header, a sub-header and a body. Its load handler does nothing, so the content pages supply all
 * dialog content and logic.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ZenvaLix.Web.UI.ZenvaLix.MasterPages
{
    public class CustomDialog : System.Web.UI.MasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder head;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ContentPlaceHolder DialogHeader;
        protected System.Web.UI.WebControls.ContentPlaceHolder DialogSubHeader;
        protected System.Web.UI.WebControls.ContentPlaceHolder DialogBody;
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
