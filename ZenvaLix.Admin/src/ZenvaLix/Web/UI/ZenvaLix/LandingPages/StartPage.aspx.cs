/*
 * Admin start page that builds its tab view through the resolved ITabViewBuilder and reports a
 * fixed name.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.ZenvaLix.LandingPages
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
            // This name is a constant, not localized text like the catalog dashboard's.
            get { return "zenvaLix"; }
        }
    }
}
