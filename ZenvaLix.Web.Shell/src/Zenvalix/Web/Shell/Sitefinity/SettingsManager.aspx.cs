/*
 * Page code-behind whose Page_Load is empty and adds no behaviour.
 */
using System;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public partial class SettingsManager : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
