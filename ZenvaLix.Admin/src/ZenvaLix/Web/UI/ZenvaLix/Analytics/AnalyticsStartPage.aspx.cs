/*
 * A page whose load handler is empty. Its tab view and display name come from services resolved
 * through the shared object factory.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix.Analytics
{
    public partial class AnalyticsStartPage : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public Control InitializeTabView()
        {
            // Hands this page to the resolved builder and returns the tab control it builds.
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        #region INamedReadOnly Members

        public string Name
        {
            // Resolved afresh on every read, from the Admin resource set.
            get { return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText("Admin", "menu_analytics_root"); }
        }

        #endregion
    }
}
