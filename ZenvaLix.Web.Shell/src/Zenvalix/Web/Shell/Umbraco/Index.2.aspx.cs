/*
 * An ASP.NET Web Forms page whose load event runs no custom code.
 */
namespace ZenvaLix.Web.Shell.Umbraco
{
    using System;

    public class Index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
