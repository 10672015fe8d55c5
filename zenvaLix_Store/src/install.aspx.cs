/*
 * Declares an ASP.NET page holding a form field, with a load handler that does nothing.
 */
using System;
using umbraco;
using umbraco.cms.businesslogic.web;
using umbraco.cms.businesslogic;

namespace zenvaLix_Store.install
{
    public class InstallPage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
