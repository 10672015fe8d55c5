/*
 * Backs an admin page for an order group: on load it finds the order status whose OrderStatusId
 * equals Common.Id and keeps it in OrderStatus, and its tabs are built by a TabViewBuilder that
 * receives this page as the view.
 */
using System;
using System.Linq;
using umbraco.uicontrols;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Web.QueryString;

// ReSharper disable CheckNamespace
namespace PelbeRen.UI.Umbraco.ZenvaLix.Orders
{
    public partial class ViewOrderGroup : UmbracoProtectedPage, IViewOrderGroupView
    {
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saving;
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Save;
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saved;

        public OrderStatus OrderStatus {get;set;}


        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeView();
        }

        public override void InitializeTabView(TabView tabView)
        {
            TabViewBuilder tabViewBuilder = new TabViewBuilder();
            tabViewBuilder.BuildTabView(tabView, this, true);
        }

        private void InitializeView()
        {
            // Runs from Page_Load on every request, postbacks included, so the property is looked
            // up again each time.
            OrderStatus = OrderStatus.SingleOrDefault(s => s.OrderStatusId == Common.Id);
        }
    }
}
