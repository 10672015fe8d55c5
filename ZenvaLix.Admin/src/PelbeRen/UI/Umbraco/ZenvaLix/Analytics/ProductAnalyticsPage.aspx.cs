/*
 * Hosts the product analytics back-office page. It hands itself to the presenter as its view and
 * has the tab view builder build its tabs, passing no save handler.
 */
using System;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.uicontrols;
namespace PelbeRen.UI.Umbraco.ZenvaLix.Analytics
{
    public partial class ProductAnalyticsPage : UmbracoEnsuredPresentedPage<ProductAnalyticsPresenter, IProductAnalyticsView>, IProductAnalyticsView, IHasTabView, IHasTabPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        public override void InitializeTabView(TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true, null);
        }

        protected override IProductAnalyticsView ViewToInject
        {
            get { return this; }
        }

        public void InitializeTabPage(TabPage tabPage)
        {
            
        }

        /// <summary>
        /// The getter returns true with no condition, so this tab is always shown.
        /// </summary>
        public bool ShowTab
        {
            get { return true; }
        }
    }
}
