/*
 * Code-behind for the uninstall page; its load handler does nothing and it only declares its form.
 */
using System;

namespace ZenvaLix.Web.UI.ZenvaLix.Install
{
	public partial class Uninstall : System.Web.UI.Page
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
