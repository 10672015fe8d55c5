/*
 * A page that serves as its own IOrderAnalyticsView for an OrderAnalyticsPresenter and hands
 * itself to the base page through ViewToInject.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Web.Pages;
using ICommand = ZenvaLix.Presentation.Web.Pages.ICommand;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public class ShoppingCart : EnsuredPresentedPage<OrderAnalyticsPresenter, IOrderAnalyticsView>,
        IOrderAnalyticsView
    {
        protected override IOrderAnalyticsView ViewToInject
        {
            get { return this; }
        }

        public bool Show
        {
            get { return true; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public System.Web.UI.Control InitializeTabView()
        {
            var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            // Resolves an ITabViewBuilder on each call and passes this page as the view to build
            // tabs for.
            return tabViewBuilder.BuildTabView(this);
        }

        public IList<ICommand> GetCommands()
        {
            // Returns null rather than an empty list, so callers get no command collection.
            return null;
        }
    }
}
