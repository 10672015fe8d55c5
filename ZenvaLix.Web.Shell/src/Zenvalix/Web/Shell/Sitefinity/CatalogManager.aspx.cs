/*
 * ASP.NET page class deriving from Page; its Page_Load handler is empty, so loading runs no code
 * of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public class CatalogManager : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
