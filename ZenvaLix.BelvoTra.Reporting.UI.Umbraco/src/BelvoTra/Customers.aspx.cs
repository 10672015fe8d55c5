/*
 * Code-behind for a reporting page that acts as its own IOrderAnalyticsView for an
 * OrderAnalyticsPresenter and supplies the tab view that the zenvaLixBelvoTra master page places
 * during its OnInit.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Analytics;
using ZenvaLix.Presentation.Views.Analytics;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public partial class Customers : EnsuredPresentedPage<OrderAnalyticsPresenter, IOrderAnalyticsView>, IOrderAnalyticsView, ITabView, ISection
    {

        /// <summary>
        /// The page hands itself to the base class as the view, so the presenter works against this
        /// instance.
        /// </summary>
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
            // The builder comes from the ObjectFactory container and builds the tab strip from
            // this page.
            ITabViewBuilder tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            return tabViewBuilder.BuildTabView(this);
        }


        /// <summary>
        /// Callers get null here, not an empty list.
        /// </summary>
        public System.Collections.Generic.IList<ICommand> GetCommands()
        {
            return null;
        }
    }    
}
