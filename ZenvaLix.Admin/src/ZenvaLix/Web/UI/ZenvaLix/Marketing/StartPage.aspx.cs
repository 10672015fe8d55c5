/*
 * Marketing root page; it builds its tab view through the resolved ITabViewBuilder and takes its
 * name from the "menu_marketing_root" text in the "Admin" resources.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
	public class MarketingStartPage : ProtectedPage, ITabView, INamedReadOnly
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		public Control InitializeTabView()
		{
			return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
		}

	    public string Name
	    {
            get
            {
                return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText("Admin", "menu_marketing_root");
            }
	    }
	}
}
