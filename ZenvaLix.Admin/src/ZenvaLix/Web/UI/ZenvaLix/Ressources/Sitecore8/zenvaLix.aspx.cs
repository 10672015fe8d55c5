/*
 * Code-behind for an ASP.NET Web Forms page; its load handler performs no work.
 */
using System;
using ZenvaLix.Web.Shell.Web;

namespace ZenvaLix.Web.UI.ZenvaLix.Ressources.Sitecore8
{
    public partial class zenvaLix : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
