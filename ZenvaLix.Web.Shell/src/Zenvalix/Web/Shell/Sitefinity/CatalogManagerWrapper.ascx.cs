/*
 * ASP.NET user control deriving from UserControl; its Page_Load handler is empty, so it adds no
 * load-time logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public class CatalogManagerWrapper : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
