/*
 * User control code-behind whose load handler is empty, adding no behaviour.
 */
using System;
using System.Web.UI;

namespace ZenvaLix.Web.UI.ZenvaLix.Analytics
{
    public partial class AnalyticsStartPageWidgets : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
