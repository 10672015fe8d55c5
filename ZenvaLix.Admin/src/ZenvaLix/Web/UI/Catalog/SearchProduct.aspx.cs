/*
 * Read-only search page whose content comes from the tab view that the resolved ITabViewBuilder
 * builds for it; its display Name is read from the SearchProductHeader local resource, while
 * GetName returns a fixed English label.
 */
using System;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Catalog
{
    public class SearchProduct : ProtectedPage, ITabView, INamedReadOnly
    {
        protected void Page_Load(object sender, EventArgs e)
        { }

        public System.Web.UI.Control InitializeTabView()
        {
            var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            return builder.BuildTabView(this);
        }

        public System.Web.UI.Control TabView { get; set; }

        public string GetName()
        {
            return "Search Products";
        }

        public bool IsReadonly()
        {
            return true;
        }

        public string Name
        {
            get { return GetLocalResourceObject("SearchProductHeader").ToString(); }
        }
    }
}
