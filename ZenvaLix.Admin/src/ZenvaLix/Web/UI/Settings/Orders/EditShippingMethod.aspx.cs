/*
 * Code-behind for the page that edits a shipping method, acting as its own IEditShippingMethodView
 * for EditShippingMethodPresenter. InitializeTabView checks the settings role, builds the tab view
 * with the save callback and attaches a name validator. A save click on a valid page raises
 * Saving, Save and Saved in that order with one shared event args object. The page then refreshes
 * and shows feedback. The page's own Saving handler copies the name from the section group into
 * the shipping method, and the validator rejects an empty name or one used by another non-deleted
 * shipping method.
 */
using System;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Presenters.Settings.Orders;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.GuardExtensions;
using System.Collections.Generic;
using ZenvaLix.Presentation.UI;
using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    /// <summary>
    /// Handles editing of the shipping method settings
    /// </summary>
    public partial class EditShippingMethod : EnsuredPresentedPage<EditShippingMethodPresenter, IEditShippingMethodView>, IEditShippingMethodView, ITabView, INamed
    {
        /// <summary>
        /// Page_loads this instance.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Subscribed on every load, so the name is copied into the shipping method before any
            // Save handler runs.
            this.Saving += new EventHandler<EntityCommandEventArgs<ShippingMethod>>(EditShippingMethod_Saving);
        }

        protected override IEditShippingMethodView ViewToInject
        {
            get
            {
                // The page returns itself, so it serves as the view the presenter works with.
                return this;
            }
        }

        public Control InitializeTabView()
        {
            // The settings-role guard runs before any part of the tab view is built.
            Guard.Against.NoSettingsRole();
            var tabViewBuilder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            // SaveButton_Clicked is passed as the callback that the built tab view uses for
            // saving.
            TabView = tabViewBuilder.BuildTabView(this, SaveButton_Clicked);
            AddValidators(TabView);

            return TabView;
        }

        #region IEditShippingMethodView Members

        public Control TabView { get; set; }

        public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Saving;
        public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Save;
        public event EventHandler<EntityCommandEventArgs<ShippingMethod>> Saved;
        

        public int ShippingMethodId
        {
            // The id and the new-item flag both come from the request's query string.
            get { return QueryString.Common.Id; }
        }

        public bool IsNew
        {
            get { return QueryString.Common.IsNew; }
        }

        public ShippingMethod ShippingMethod { get; set; }

        public IList<Country> Countries { get; set; }

        public IList<string> ShippingMethodServices { get; set; }

        public IList<PaymentMethod> PaymentMethods { get; set; }
        public IList<PriceGroup> PriceGroups { get; set; }

        public IList<Currency> Currencies { get; set; }

        public IList<ProductCatalogGroup> ProductCatalogGroups { get; set; }

        #endregion

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // If validation fails, including the name check, no save event is raised.
            if (!Page.IsValid)
            {
                return;
            }

            // All three events share one args object, so changes made by Saving handlers are
            // visible to the Save and Saved handlers.
            var eventArgs = new EntityCommandEventArgs<ShippingMethod>(this.ShippingMethod);

            this.OnSaving(eventArgs);
            this.OnSave(eventArgs);
            this.OnSaved(eventArgs);

            Refresh(this.ShippingMethod);
            // The feedback message shows the entity's name as it stands after saving.
            ShowFeedback("ShippingMethodSavedHeader", "ShippingMethodSavedBody", eventArgs.Entity.Name);
            
        }

        protected virtual void OnSaving(EntityCommandEventArgs<ShippingMethod> e)
        {
            // A null check is needed because an event with no subscribers is null and invoking it
            // would throw.
            if (this.Saving != null)
            {
                this.Saving(this, e);
            }
        }

        protected virtual void OnSave(EntityCommandEventArgs<ShippingMethod> e)
        {
            if (this.Save != null)
            {
                this.Save(this, e);
            }
        }

        protected virtual void OnSaved(EntityCommandEventArgs<ShippingMethod> e)
        {
            if (this.Saved != null)
            {
                this.Saved(this, e);
            }
        }


        public string Name {
            // Name reads and writes ShippingMethod directly, so ShippingMethod must already be
            // set.
            get { return this.ShippingMethod.Name; }
            set { this.ShippingMethod.Name = value; }
        }
        void EditShippingMethod_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            // TabView must be a SectionGroup; otherwise the as-cast yields null and the GetName
            // call throws.
            Name = (this.TabView as SectionGroup).GetName();
        }



        public void AddValidators(Control tabView)
        {
            CustomValidator validator = new CustomValidator();
            validator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            validator.ServerValidate += new ServerValidateEventHandler(Validator_ServerValidate);
            // With Display set to None, the error is not shown inline and appears only where
            // validation messages are summarized.
            validator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(validator);
        }

        void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var tabView = (this.TabView as SectionGroup);
            var name = tabView.GetName();

            // The method's own id is excluded, so re-saving an unchanged name passes. For example,
            // editing id 5 as "Express" while a non-deleted id 7 is also "Express" gives a count
            // of 1, which fails. An empty name always fails.
            args.IsValid = ShippingMethod.All().Count(x => !x.Deleted && x.Name == name && x.ShippingMethodId != ShippingMethodId) == 0 && !string.IsNullOrEmpty(name);
          
        }
    }
}
