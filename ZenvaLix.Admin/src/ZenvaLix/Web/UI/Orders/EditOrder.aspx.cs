/*
 * Serves as the order edit page and as the view its presenter works against, exposing the order,
 * its customer and its billing address to page markup and controls. Controls on the page call the
 * Raise methods to fire Deleting/Delete/Deleted style events for order lines, discounts and
 * shipments, and whatever is subscribed to those events does the work. The save button comes from
 * a tab view builder and leads to SaveButton_Clicked, which fires Saving, Save and Saved in that
 * order with one shared argument object and then shows feedback. Order must be assigned before the
 * order-based members are read, since their getters dereference it.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Marketing;
using static ZenvaLix.Presentation.Resources;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security.Default;
using ZenvaLix.Presentation.Presenters.Orders;
using ZenvaLix.Presentation.Views.Orders;

namespace ZenvaLix.Web.UI.Orders
{
    using System.Web.UI;

    public class EditOrder : EnsuredPresentedPage<EditOrderPresenter, IEditOrderView>, ITabView, IEditOrderView
    {
        /// <summary>
        /// Returns the page itself, so the base page's presenter works against this instance's
        /// Order and events.
        /// </summary>
        protected override IEditOrderView ViewToInject
        {
            get { return this; }
        }

        /// <summary>
        /// Read from the query string on every access rather than stored.
        /// </summary>
        public int OrderId { get { return global::ZenvaLix.Presentation.Web.QueryString.Orders.Id; } }

        public PurchaseOrder Order
        {
            get; set;
        }

        public Customer Customer
        {
            // Falls back to a new Customer so bindings to customer fields get empty values instead
            // of a null reference.
            get { return ViewToInject.Order.Customer ?? new Customer(); }
        }

        public OrderAddress BillingAddress
        {
            get 
            {
                var billingaddress = ViewToInject.Order.GetBillingAddress();

                // With no billing address on the order, a new address preset to the first country
                // from Country.All() is returned; First throws if no countries exist.
                if (billingaddress == null)
                {
                    billingaddress = new OrderAddress
                    {
                        Country = Country.All().First()
                    };
                }

                return billingaddress;
            }
        }

        /// <summary>
        /// Order-line deletion is split into three events, each fired by its own Raise method; the
        /// discount control below raises its discount trio in Deleting, Delete, Deleted order.
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeletingOrderLine;
        public void RaiseDeletingOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            // The null check skips raising when nothing has subscribed.
            if (DeletingOrderLine != null) DeletingOrderLine(this, e);
        }

        public void RaiseDeleteOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            if (DeleteOrderLine != null) DeleteOrderLine(this, e);
        }

        public void RaiseDeletedOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            if (DeletedOrderLine != null) DeletedOrderLine(this, e);
        }

        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeleteOrderLine;
        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeletedOrderLine;
        
        public event EventHandler<EntityCommandEventArgs<Discount>> DeletingDiscount;
        public event EventHandler<EntityCommandEventArgs<Shipment>> DeletedShipment;
        public event EventHandler<EntityCommandEventArgs<Shipment>> DeletingShipment;
        /// <summary>
        /// Shipments expose Deleting, Deleted, Create and Created events but no plain Delete event.
        /// </summary>
        public event EventHandler<EntityCommandEventArgs<Shipment>> CreateShipment;
        public event EventHandler<EntityCommandEventArgs<Shipment>> CreatedShipment;

        public void RaiseDeletingDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeletingDiscount != null) DeletingDiscount(this, e);
        }

        public void RaiseDeleteDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeleteDiscount != null) DeleteDiscount(this, e);
        }

        public void RaiseDeletedDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeletedDiscount != null) DeletedDiscount(this, e);
        }

        public void RaiseDeletingShipment(EntityCommandEventArgs<Shipment> e)
        {
            if (DeletingShipment != null) DeletingShipment.Invoke(this, e);
        }

        public void RaiseDeletedShipment(EntityCommandEventArgs<Shipment> e)
        {
            if (DeletedShipment != null) DeletedShipment.Invoke(this, e);
        }

        public void RaiseCreateShipment(EntityCommandEventArgs<Shipment> e)
        {
            if (CreateShipment != null)
                CreateShipment.Invoke(this, e);
        }

        public void RaiseCreatedShipment(EntityCommandEventArgs<Shipment> e)
        {
            if (CreatedShipment != null)
                CreatedShipment.Invoke(this, e);
        }

        public event EventHandler<EntityCommandEventArgs<Discount>> DeleteDiscount;
        public event EventHandler<EntityCommandEventArgs<Discount>> DeletedDiscount;

        public Control InitializeTabView()
        {
            // The builder receives this page and the save handler, so the save button it builds
            // ends up calling SaveButton_Clicked.
            return ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, SaveButton_Clicked);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // When page validation fails, no save event fires and no feedback is shown.
            if (!IsValid) return;
            
            // One args instance is passed to all three events, so a change a handler makes to
            // args.Entity is seen by later handlers and by the feedback message.
            var args = new EntityCommandEventArgs<PurchaseOrder>(Order);
            
            OnSaving(args);
            OnSave(args);
            OnSaved(args);

            // The order number is read from args after the save events, so a number set during
            // saving appears in the feedback.
            ShowFeedback(true, "OrderSavedHeader", "OrderSavedBody", args.Entity.OrderNumber);
        }

        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saving;
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Save;
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saved;
        
        void OnSaving(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        void OnSave(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Save != null)
                Save(this, e);
        }

        void OnSaved(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        public string GetName()
        {
            // Null or whitespace-only order numbers come back as an empty string.
            return string.IsNullOrWhiteSpace(Order.OrderNumber) ? string.Empty : Order.OrderNumber;
        }

        public bool ReadOnly()
        {
            // Read-only when the status disallows edits or once the order has a number; an
            // editable status with a number set still yields true.
            return !Order.OrderStatus.AllowOrderEdit || !string.IsNullOrWhiteSpace(Order.OrderNumber);
        }
        public string Name
        {
            get
            {
                return Order.OrderNumber;
            }
            // Assignments are discarded; the name is always read from the order number.
            set
            {
            }
        }
    }
}
