/*
 * Page class with an empty load handler, so its code-behind adds no behavior of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
    public partial class CreateCampaignItem : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
