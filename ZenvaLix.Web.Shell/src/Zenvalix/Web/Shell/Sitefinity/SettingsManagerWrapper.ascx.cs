/*
 * User control code-behind with an empty Page_Load, adding no server-side behaviour.
 */
using System;
using System.Web.UI;

namespace ZenvaLix.Web.Shell.Sitefinity
{
    public partial class SettingsManagerWrapper : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
