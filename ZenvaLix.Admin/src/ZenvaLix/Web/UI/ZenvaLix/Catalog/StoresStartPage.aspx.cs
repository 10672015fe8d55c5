/*
 * Admin page for the product catalog dashboard. It hands the building of its tab view to the
 * resolved ITabViewBuilder and reports a localized name.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Web.UI.ZenvaLix.Catalog
{
    public class StoresStartPage : ProtectedPage, ITabView, INamedReadOnly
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
            // The text is read from the Admin resource set on every access, so the name follows
            // the current localization.
            get { return ObjectFactory.Instance.Resolve<IResourceManager>().GetLocalizedText("Admin", "menu_productcatalog_dashboard"); }
        }
    }
}
