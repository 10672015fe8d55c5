/*
 * Hosts the product analytics view as an admin tab. The page passes itself to its base page as the
 * view for a ProductAnalyticsPresenter and builds its tab control through the resolved
 * ITabViewBuilder. It offers no commands and is always shown.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Analytics
{
	public class ProductAnalyticsPage : EnsuredPresentedPage<ProductAnalyticsPresenter, IProductAnalyticsView>, IProductAnalyticsView, ITabView, INamedReadOnly
	{
		protected void Page_Load(object sender, EventArgs e)		{		}

		public System.Web.UI.Control InitializeTabView()
		{
			return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
		}

		protected override IProductAnalyticsView ViewToInject
		{
			get { return this; }
		}

		public IList<ICommand> GetCommands()
		{			return null;		}

		public bool Show
		{
			get { return true; }
		}

		public string Name
		{
			// The tab title is read from the page's local resources.
			get { return GetLocalResourceObject("ProductsHeader").ToString(); }
		}
	}
}
