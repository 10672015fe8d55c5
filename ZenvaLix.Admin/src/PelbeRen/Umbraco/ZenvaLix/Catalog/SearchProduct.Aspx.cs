/*
 * Protected back-office page for product search whose only work is filling its tab view through
 * TabViewBuilder.
 */
using System;
using umbraco.uicontrols;
using ZenvaLix.Presentation.Web.Umbraco;
using PelbeRen.Umbraco.ZenvaLix.Catalog;

namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public class SearchProduct : UmbracoProtectedPage, IHasTabView
    {

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public override void InitializeTabView(TabView tabView)
        {
            new TabViewBuilder().BuildTabView(tabView, this, false);
        }
    }    
}
