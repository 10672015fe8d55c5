/*
 * Order search page; its only code builds the tab view with TabViewBuilder, passing false and no
 * save handler.
 */
using System;
using ZenvaLix.Presentation.Web.Umbraco;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Orders {
    public partial class Search : UmbracoProtectedPage, IHasTabView
    {
        protected void Page_Load(object sender, EventArgs e) {
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView) {
            var builder = new TabViewBuilder();
            builder.BuildTabView(tabView, this, false);
        }
    }
}
