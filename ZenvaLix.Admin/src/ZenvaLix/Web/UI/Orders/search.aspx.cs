/*
 * Admin page for searching orders. Its tab content is built by the resolved ITabViewBuilder, and
 * its display name comes from the localized SearchOrdersHeader resource.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Orders
{
    public class Search : ProtectedPage, ITabView, INamedReadOnly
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
            get { return GetLocalResourceObject("SearchOrdersHeader").ToString(); }
        }
    }
}
