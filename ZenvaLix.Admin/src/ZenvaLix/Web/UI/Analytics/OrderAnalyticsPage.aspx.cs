/*
 * Hosts the order analytics view as an admin tab. The page passes itself to its base page as the
 * view for an OrderAnalyticsPresenter and builds its tab control through the resolved
 * ITabViewBuilder. It offers no commands and is always shown.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Analytics
{
	public class OrderAnalyticsPage : EnsuredPresentedPage<OrderAnalyticsPresenter, IOrderAnalyticsView>, IOrderAnalyticsView, ITabView, INamedReadOnly
	{
		protected void Page_Load(object sender, EventArgs e)		{		}

		public Control InitializeTabView()
		{
			return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
		}

		public Control TabView { get; set; }

		protected override IOrderAnalyticsView ViewToInject
		{
			get { return this; }
		}

		public IList<ICommand> GetCommands()		{			return null;		}

		public bool Show	{			get { return true; }		}

		public string Name
		{
			// The tab title comes from the page's local resources.
			get { return GetLocalResourceObject("OrdersHeader").ToString(); }
		}
	}
}
