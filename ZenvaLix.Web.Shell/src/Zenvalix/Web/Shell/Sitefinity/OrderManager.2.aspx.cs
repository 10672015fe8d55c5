/*
 * Code-behind for a page whose load handler performs no work.
 */
using System;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public class OrderManager : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
