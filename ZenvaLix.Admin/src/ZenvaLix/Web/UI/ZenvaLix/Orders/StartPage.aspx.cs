/*
 * Protected orders landing page whose load handler does nothing. It gives the admin master page a
 * tab view built by the registered ITabViewBuilder, and a display name taken from the localized
 * "Admin" resources.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix.Orders
{
	public class StartPage : ProtectedPage, ITabView, INamedReadOnly
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public System.Web.UI.Control InitializeTabView()
		{
			return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
		}

		public string Name
		{
			get
			{
				// The resource manager is resolved and the text looked up on every read; no value
				// is cached.
				return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText("Admin", "menu_orders_root");
			}
		}
	}
}
