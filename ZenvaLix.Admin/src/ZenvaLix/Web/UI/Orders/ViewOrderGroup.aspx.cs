/*
 * Page that shows the orders in one order status, with the status chosen by the Id query value.
 * The constructor calls InitializeView, which loads that OrderStatus and the catalog groups whose
 * orders the current user may view. This happens before any page event runs. The class implements
 * IViewOrderGroupView, so the orders section can read these values through it and write the Orders
 * list back. The tab view is built by the resolved ITabViewBuilder.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Orders;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Security;
using ZenvaLix.Security.Transactions;

namespace ZenvaLix.Web.UI.Orders
{
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Orders;
    using global::ZenvaLix.Presentation.Web.Pages;

    public partial class ViewOrderGroup : global::ZenvaLix.Presentation.Web.Pages.ProtectedPage, ITabView, IViewOrderGroupView
    {

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        public OrderStatus OrderStatus { get; set; }
        public IList<PurchaseOrderSummary> Orders { get; set; }
        public IList<ProductCatalogGroup> ProductCatalogGroupsUserCanViewOrdersFor{ get; set; }

        public event System.EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saving;
        public event System.EventHandler<EntityCommandEventArgs<PurchaseOrder>> Save;
        public event System.EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saved;

        /// <summary>
        /// Loading happens at construction, so OrderStatus and the group list are set before
        /// Page_Load or any hosted control reads them.
        /// </summary>
        public ViewOrderGroup()
        {
            InitializeView();
        }

        public System.Web.UI.Control InitializeTabView()
        {
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this);
        }

        public System.Web.UI.Control TabView { get; set; }

        private void InitializeView()
        {
            var orderStatusRepository = ObjectFactory.Instance.Resolve<IRepository<OrderStatus>>();
            // Throws or returns whatever the repository gives for the Id query value; GetName and
            // Name then dereference it.
            OrderStatus = orderStatusRepository.Get(QueryString.Common.Id);
            var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();
            ProductCatalogGroupsUserCanViewOrdersFor = securityService.ProductCatalogGroupsUserCanViewOrdersFor();
        }

        public string GetName()
        {
            return OrderStatus.Name;
        }

        public bool ReadOnly()
        {
            return true;
        }

        /// <summary>
        /// The setter does nothing, so the name always comes from the loaded order status.
        /// </summary>
        public string Name { get { return OrderStatus.Name; } set { ;} }
    }
}
