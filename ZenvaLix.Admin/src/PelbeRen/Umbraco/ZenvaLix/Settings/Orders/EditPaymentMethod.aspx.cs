/*
 * Edit page for one payment method that also serves as its own view, so the presenter and child
 * controls talk to this page through IEditPaymentMethodView. When Save is clicked on a valid page,
 * Saving, Save and Saved are raised in that order. All three receive the same args object, so
 * Saving handlers can change the entity before the Save handler acts on it. The page then renames
 * the method's tree node and shows a confirmation bubble.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    using System;
    using System.Collections.Generic;
    using global::ZenvaLix.EntitiesV2;
    using global::ZenvaLix.Presentation.Presenters.Settings.Orders;
    using global::ZenvaLix.Presentation.Views;
    using global::ZenvaLix.Presentation.Views.Catalog;
    using global::ZenvaLix.Presentation.Views.Settings.Orders;
    using global::ZenvaLix.Presentation.Web.QueryString;
    using global::ZenvaLix.Presentation.Web.Umbraco;
    using global::ZenvaLix.Transactions.Payments;
    using System.Web.UI;

    public partial class EditPaymentMethod : UmbracoEnsuredPresentedPage<EditPaymentMethodPresenter, IEditPaymentMethodView>, IEditPaymentMethodView
    {
        #region Overrides

        protected void Page_Load(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hands this page to the presenter as its view.
        /// </summary>
        protected override IEditPaymentMethodView ViewToInject
        {
            get { return this; }
        }

        public override void InitializeTabView(umbraco.uicontrols.TabView tabView)
        {
            var tabViewBuilder = new TabViewBuilder();

            // Wires SaveButton_Clicked as the tab view's save handler.
            tabViewBuilder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        #endregion

        public event EventHandler<EntityCommandEventArgs<PaymentMethod>> Saving;

        public event EventHandler<EntityCommandEventArgs<PaymentMethod>> Save;

        public event EventHandler<EntityCommandEventArgs<PaymentMethod>> Saved;

        public int PaymentMethodId
        {
            get { return Common.Id; }
        }

        public bool IsNew
        {
            get { return Common.IsNew; }
        }

        public PaymentMethod PaymentMethod { get; set; }

        public IList<IPaymentMethodService> PaymentMethodServices { get; set; }

        public IList<Country> Countries { get; set; }

        public IList<Currency> Currencies { get; set; }

        public IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }

        /// <summary>
        /// Returns before any event fires if validation failed, so nothing is changed or saved.
        /// </summary>
        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if(!this.Page.IsValid)
                return;
            // A single args instance is shared across all three events.
            var saveArgs = new EntityCommandEventArgs<PaymentMethod>(this.PaymentMethod);

            OnSaving(saveArgs);
            OnSave(saveArgs);
            OnSaved(saveArgs);

            Refresh(this.PaymentMethod);
            // The speech bubble uses saveArgs.Entity.Name, so it names the entity as the handlers
            // left it.
            ShowSpeechBubble("PaymentMethodSavedHeader", "PaymentMethodSavedBody", saveArgs.Entity.Name);
        }

        /// <summary>
        /// The null checks here and in OnSave and OnSaved skip raising an event that has no
        /// subscribers, which would otherwise throw.
        /// </summary>
        private void OnSaving(EntityCommandEventArgs<PaymentMethod> args)
        {
            if(Saving != null)
                Saving(this, args);
        }

        private void OnSave(EntityCommandEventArgs<PaymentMethod> args)
        {
            if(Save != null)
                Save(this, args);
        }

        private void OnSaved(EntityCommandEventArgs<PaymentMethod> args)
        {
            if(Saved != null)
                Saved(this, args);
        }

        #region IRefreshableView<PaymentMethod> Members

        /// <summary>
        /// Updates the tree node's label to the entity's current name.
        /// </summary>
        public void Refresh(PaymentMethod entity)
        {
            this.RefreshTreeNode(entity.Name);
        }

        #endregion
    }
}
