/*
 * Umbraco admin page for editing one purchase order, serving as its own IEditOrderView for
 * EditOrderPresenter. It supplies the order id from the query string and exposes the order, its
 * customer and its billing address, with empty defaults when the customer or address is missing.
 * It raises three-phase delete events for order lines and discounts, and three-phase save events,
 * but does no persistence itself. Saving starts from the save button added to the tab view:
 * Saving, Save and Saved fire in that order, then a confirmation bubble shows the order number.
 */
using System;
using ZenvaLix;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Presenters.Orders;
using ZenvaLix.EntitiesV2;
using System.Linq;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Orders;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Presentation.Web.Umbraco.Extensions;
using ZenvaLix.Presentation.Web.Umbraco.Binders;
using ZenvaLix.Presentation.Commands;
using ZenvaLix.Presentation.CommandHandlers.Catalog;
using ZenvaLix.Presentation.Web;
using umbraco.BasePages;
using PelbeRen;
using PelbeRen.Umbraco.ZenvaLix.Orders;

namespace PelbeRen.Umbraco.ZenvaLix.Orders
{
    public class EditOrder : UmbracoEnsuredPresentedPage<EditOrderPresenter, IEditOrderView>
        , IEditOrderView
        , IHasTabView
    {
        /// <summary>
        /// The page itself is the view, so the instance returned here is this page.
        /// </summary>
        protected override IEditOrderView ViewToInject
        {
            get { return this; }
        }

        #region Implementation of IEditOrderView

        public int OrderId
        {
            get { return QueryString.Orders.Id; }
        }

        /// <summary>
        /// Customer and BillingAddress read through this property, so Order must be assigned before
        /// either is read.
        /// </summary>
        public PurchaseOrder Order { get; set; }
        public Customer Customer
        {
            // Falls back to a new, empty Customer so callers always receive a non-null object when
            // the order has none.
            get { return ViewToInject.Order.Customer ?? new Customer(); }
        }

        public OrderAddress BillingAddress
        {
            get
            {
                // The fallback address below is built fresh on each read and is not attached to
                // the order. Its Country is the first entry of Country.All(), and First() throws
                // if that list is empty.
                OrderAddress address = ViewToInject.Order.GetBillingAddress();
                
                if(address == null)
                    address = new OrderAddress()
                                  {
                                      Country = Country.All().First()
                                  };
                return address;
            }
        }

        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeletingOrderLine;

        /// <summary>
        /// The null check keeps the raise from throwing when no handler is attached. The same
        /// pattern is used by every Raise and On method below.
        /// </summary>
        public void RaiseDeletingOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            if (DeletingOrderLine != null)
                DeletingOrderLine(this, e);
        }

        public void RaiseDeleteOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            if (DeleteOrderLine != null)
                DeleteOrderLine(this, e);
        }

        public void RaiseDeletedOrderLine(EntityCommandEventArgs<OrderLine> e)
        {
            if (DeletedOrderLine != null)
                DeletedOrderLine(this, e);
        }


        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeleteOrderLine;
        public event EventHandler<EntityCommandEventArgs<OrderLine>> DeletedOrderLine;
        public event EventHandler<EntityCommandEventArgs<Discount>> DeletingDiscount;

        public void RaiseDeletingDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeletingDiscount != null)
                DeletingDiscount(this, e);
        }

        public void RaiseDeleteDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeleteDiscount != null)
                DeleteDiscount(this, e);
        }

        public void RaiseDeletedDiscount(EntityCommandEventArgs<Discount> e)
        {
            if (DeletedDiscount != null)
                DeletedDiscount(this, e);
        }

        public event EventHandler<EntityCommandEventArgs<Discount>> DeleteDiscount;
        public event EventHandler<EntityCommandEventArgs<Discount>> DeletedDiscount;
        
        #endregion

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
            TabViewBuilder tabviewBuilder = new TabViewBuilder();
            // Builds the tabs for this view and wires the image save button to SaveButton_Clicked.
            tabviewBuilder.BuildTabView(tabView, this, true, new ImageClickEventHandler(SaveButton_Clicked));
            // Sets the active tab only after the tabs have been built.
            base.SetActiveTab(tabView);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        
        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // Stops here if any page validator failed, so no save events fire.
            if (!Page.IsValid)
                return;

            // A single args object is shared by all three events, so whatever one handler does to
            // it is visible to the later handlers.
            EntityCommandEventArgs<PurchaseOrder> entityCommandEventArgs = new EntityCommandEventArgs<PurchaseOrder>(Order);
            OnSaving(entityCommandEventArgs);
            OnSave(entityCommandEventArgs);
            OnSaved(entityCommandEventArgs);

            // The order number comes from the args entity after all three save events have run.
            ShowSpeechBubble(BasePage.speechBubbleIcon.save,
            ResourceLocator.GetTextForKey("speechBubble/OrderSavedHeader"),
            ResourceLocator.GetTextForKey("speechBubble/OrderSavedBody", entityCommandEventArgs.Entity.OrderNumber));

        }

        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saving;

        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Save;
        public event EventHandler<EntityCommandEventArgs<PurchaseOrder>> Saved;

        /// <summary>
        /// Private, so the save events fire only through SaveButton_Clicked.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<PurchaseOrder> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

    }
}
