/*
 * Runs the order edit screen. BindView reloads the order by the view's OrderId through the
 * repository and checks permission on it. Each delete handler changes the order, records an audit
 * trail entry through the order service, then calls SaveAndDataBind. That helper runs the pipeline
 * named "SaveOrder", reloads the order and rebinds the view, so the view shows stored state after
 * every change. CreateShipment and Saved also go through SaveAndDataBind, while Saving, Save,
 * CreatedShipment and Load do nothing.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Presentation.Presenters;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;
using ZenvaLix.Transactions;
using ZenvaLix.EntitiesV2.Queries.Orders;

namespace ZenvaLix.Presentation.Presenters.Orders
{
    using System;

    public class EditOrderPresenter : Presenter<IEditOrderView>
    {
        /// <summary>
        /// Used to write an audit trail entry for each deletion.
        /// </summary>
        public IOrderService OrderService { get; set; }

        private readonly IRepository<PurchaseOrder> _purchaseOrderRepository;

        public EditOrderPresenter(IOrderService orderService, IRepository<PurchaseOrder> purchaseOrderRepository)
        {
            _purchaseOrderRepository = purchaseOrderRepository;
            OrderService = orderService;
        }

        public override void HydrateView()
        {
            BindView();
        }


        public override void WireEvents()
        {
            View.Load += View_Load;
            View.Saving += View_Saving;
            View.Save += View_Save;
            View.Saved += View_Saved;
            View.DeleteOrderLine += View_DeleteOrderLine;
            View.DeleteDiscount += View_DeleteDiscount;
            View.DeletingShipment += ViewDeletingShipment;
            View.CreateShipment += View_CreateShipment;
            View.CreatedShipment += View_CreatedShipment;
        }

        private void View_CreatedShipment(object sender, EntityCommandEventArgs<Shipment> e)
        {

        }

        private void View_CreateShipment(object sender, EntityCommandEventArgs<Shipment> e)
        {            
            // Saves the shipment's purchase order, not the shipment on its own.
            SaveAndDataBind(e.Entity.PurchaseOrder);
        }

        private void ViewDeletingShipment(object sender, EntityCommandEventArgs<Shipment> e)
        {
            var purchaseOrder = e.Entity.PurchaseOrder;
            //move the order lines to another shipment before deleting
            var orderLinesInDeletedShipment = e.Entity.OrderLines;
            // The order needs at least one other shipment: First throws when there is none, before
            // any line has moved.
            var otherShipment = purchaseOrder.Shipments.First(x => x != e.Entity);
            // Each line of the removed shipment is handed to AddOrderLine on the other shipment in
            // turn.
            orderLinesInDeletedShipment.ForEach(otherShipment.AddOrderLine);
            
            // Removal goes through View.Order as loaded by BindView, while the audit entry and
            // save use the shipment's own PurchaseOrder.
            View.Order.RemoveShipment(e.Entity);

            // A shipment without an address still gets an audit entry with blank names, e.g.
            // shipment "Box 2" gives "Deleted shipment Box 2 for  .".
            var orderAddress = e.Entity.ShipmentAddress;
            var firstName = orderAddress != null ? orderAddress.FirstName : "";
            var lastName = orderAddress != null ? orderAddress.LastName : "";
            OrderService.AddAuditTrail(purchaseOrder,
                                       string.Format("Deleted shipment {0} for {1} {2}.", e.Entity.ShipmentName, firstName, lastName));
            SaveAndDataBind(purchaseOrder);
        }

        private void View_DeleteOrderLine(object sender,EntityCommandEventArgs<OrderLine> e)
        {
            var purchaseOrder = e.Entity.PurchaseOrder;
            purchaseOrder.RemoveOrderLine(e.Entity);
            // The audit text records the removed line's SKU, product name and total formatted as a
            // currency amount.
            OrderService.AddAuditTrail(purchaseOrder, string.Format("Deleted order line {0} {1}. Value {2}.", e.Entity.GetSku(), e.Entity.ProductName, e.Entity.Total.ToCurrencyAmount()));
            SaveAndDataBind(purchaseOrder);
        }

        private void View_DeleteDiscount(object sender, EntityCommandEventArgs<Discount> e)
        {
            var purchaseOrder = e.Entity.PurchaseOrder;
            purchaseOrder.RemoveDiscount(e.Entity);
            // The entry records the discount's campaign name, campaign item name and amount off
            // the total as currency.
            OrderService.AddAuditTrail(purchaseOrder, string.Format("Deleted discount {0} {1}. Value {2}.", e.Entity.CampaignName, e.Entity.CampaignItemName, e.Entity.AmountOffTotal.ToCurrencyAmount()));
            SaveAndDataBind(purchaseOrder);
        }

        private void View_Saved(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
            // Saved saves the order again and rebinds, while Save and Saving have no effect.
            SaveAndDataBind(e.Entity);
        }

        private void View_Saving(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
        }

        private void View_Save(object sender, EntityCommandEventArgs<PurchaseOrder> e)
        {
        }


        public override void UnwireEvents()
        {
            View.Load -= View_Load;
        }


        private void View_Load(object sender, EventArgs e)
        {

        }

        private void SaveAndDataBind(PurchaseOrder order)
        {
            // The pipeline is looked up by name on each call rather than injected through the
            // constructor.
            var saveOrderPipeline = PipelineFactory.Create<PurchaseOrder>("SaveOrder");
            saveOrderPipeline.Execute(order);
            // After the save, BindView fetches the order anew from the repository and DataBind
            // pushes it to the controls.
            BindView();
            View.DataBind();
        }

        /// <summary>
        /// Bind view.
        /// </summary>
        private void BindView()
        {
            // Fetches the single order for OrderId; First throws if the query returns no order.
            var query = new SingleOrderQuery(View.OrderId);
            var purchaseOrder = _purchaseOrderRepository.Select(query).First();

            View.Order = purchaseOrder;
            // Permission is checked on every bind, including the one after each save.
            ZenvaLix.Infrastructure.ObjectFactory.Instance.Resolve<ISecurityService>().EnsurePermission(View.Order);
        }
    }
}
