/*
 * Admin page for order analytics that acts as its own view: it returns itself as the view for its
 * presenter and builds its tab view with a TabViewBuilder. Its tab is always shown, and the page
 * load and tab page setup do nothing.
 */
using System;
using System.Web.UI;
using umbraco.BasePages;
using umbraco.uicontrols;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Views.Pricing;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Runtime;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Analytics
{
    public partial class OrderAnalyticsPage : UmbracoEnsuredPresentedPage<OrderAnalyticsPresenter, IOrderAnalyticsView>, IOrderAnalyticsView, IHasTabView, IHasTabPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
          
        }

        public override void InitializeTabView(TabView tabView)
        {
            var builder = new TabViewBuilder();
            // The page passes itself as the source for the tabs, so the tabs come from what this
            // page exposes through its tab interfaces.
            builder.BuildTabView(tabView, this, true);
        }

        protected override IOrderAnalyticsView ViewToInject
        {
            get { return this; }
        }

        public void InitializeTabPage(TabPage tabPage)
        {

        }

        public bool ShowTab
        {
            get { return true; }
        }
    }
}
