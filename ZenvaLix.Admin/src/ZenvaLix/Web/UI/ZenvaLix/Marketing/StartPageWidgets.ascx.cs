/*
 * Marketing start page widgets control, with an empty Page_Load.
 */
using System;
using System.Web.UI;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
	public class MarketingStartPageWidgets : UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
