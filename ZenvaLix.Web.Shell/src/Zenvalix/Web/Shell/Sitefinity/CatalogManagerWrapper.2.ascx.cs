/*
 * Code-behind for a user control whose load handler performs no work.
 */
using System;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public class CatalogManagerWrapper : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

    }
}
