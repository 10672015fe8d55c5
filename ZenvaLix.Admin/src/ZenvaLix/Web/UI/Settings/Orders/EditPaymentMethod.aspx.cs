/*
 * Handles the payment method edit page by acting as the view for its own presenter. On each
 * request Page_Load subscribes a Saving handler that copies the tab view's name into
 * PaymentMethod.Name. InitializeTabView builds the tabs with SaveButton_Clicked as the save action
 * and adds a name validator. A valid click raises Saving, Save and Saved in that order with one
 * shared args object, then refreshes and shows feedback.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Settings.Orders;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    /// <summary>
    /// Edit page for a payment method. The presenter receives this page as its view, and the page
    /// itself never calls Save on the entity.
    /// </summary>
    public class EditPaymentMethod : EnsuredPresentedPage<EditPaymentMethodPresenter, IEditPaymentMethodView>, IEditPaymentMethodView, ITabView, INamed
    {
        /// <summary>
        /// Each request creates a new page instance, so this subscription has to be repeated on
        /// every load, postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Saving += EditPaymentMethod_Saving;
        }

        /// <summary>
        /// The base class reads this override to get its view, and returning this makes the page
        /// itself that view.
        /// </summary>
        protected override IEditPaymentMethodView ViewToInject
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// EditPaymentMethod_Saving and Validator_ServerValidate both read TabView, so they depend
        /// on this method having stored it first.
        /// </summary>
        public System.Web.UI.Control InitializeTabView()
        {
            TabView = ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, SaveButton_Clicked);
            // Adding the validator to the tab view is what brings the duplicate-name check into
            // the Page.IsValid test in SaveButton_Clicked.
            AddValidators(TabView);
            return TabView;
        }

        public System.Web.UI.Control TabView
        {
            get; set;
        }

        public event EventHandler<EntityCommandEventArgs<EntitiesV2.PaymentMethod>> Saving;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.PaymentMethod>> Save;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.PaymentMethod>> Saved;

        /// <summary>
        /// Both the id and the new flag come from the query string on every request.
        /// </summary>
        public int PaymentMethodId
        {
            get { return Presentation.Web.QueryString.Common.Id; }
        }

        public bool IsNew
        {
            get { return Presentation.Web.QueryString.Common.IsNew; }
        }

        /// <summary>
        /// Nothing in this page assigns PaymentMethod, so it must be set from outside before Name
        /// or the save path reads it, and Name throws if it is still null.
        /// </summary>
        public PaymentMethod PaymentMethod
        {
            get;
            set;
        }

        /// <summary>
        /// These lists have no loading logic here, and the availability control builds its checkbox
        /// items from Countries and ProductCatalogGroups.
        /// </summary>
        public IList<string> PaymentMethodServices
        {
            get;
            set;
        }

        public IList<Country> Countries
        {
            get;
            set;
        }

        public IList<PriceGroup> PriceGroups
        {
            get;
            set;
        }

        public IList<ProductCatalogGroup> ProductCatalogGroups
        {
            get;
            set;
        }

        public IList<Definition> PaymentMethodDefinitions
        {
            get;
            set;
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            var isValid = Page.IsValid;
            // When validation fails, none of the three events fire, so subscribers never see an
            // invalid form.
            if (isValid == false)
                return;

            var args = new EntityCommandEventArgs<PaymentMethod>(PaymentMethod);
            OnSaving(args);
            OnSave(args);
            // Nothing is persisted between Save and Saved here, so persistence depends on a Save
            // subscriber.
            OnSaved(args);

            Refresh(PaymentMethod);

            // The feedback message uses args.Entity.Name, which by this point holds the name
            // copied in during Saving.
            ShowFeedback("PaymentMethodSavedHeader", "PaymentMethodSavedBody", args.Entity.Name);
        }

        private void OnSaving(EntityCommandEventArgs<PaymentMethod> args)
        {
            if (Saving != null)
            {
                Saving(this, args);
            }
        }

        private void OnSave(EntityCommandEventArgs<PaymentMethod> args)
        {
            if (Save != null)
            {
                Save(this, args);
            }
        }

        private void OnSaved(EntityCommandEventArgs<PaymentMethod> args)
        {
            if (Saved != null)
            {
                Saved(this, args);
            }
        }

        public string Name
        {
            get
            {
                return PaymentMethod.Name;
            }
            set
            {
                PaymentMethod.Name = value;
            }
        }

        void EditPaymentMethod_Saving(object sender, EntityCommandEventArgs<PaymentMethod> e)
        {
            // The as cast yields null when TabView is not a SectionGroup, and GetName then throws.
            Name = (TabView as Presentation.UI.SectionGroup).GetName();
        }

        public void AddValidators(System.Web.UI.Control tabView)
        {
            var customValidator = new CustomValidator();
            customValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            customValidator.ServerValidate += Validator_ServerValidate;
            customValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(customValidator);
        }

        void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // For example, when the name is "Invoice" and a method with id 3 already has that
            // name, editing id 3 passes, while editing id 5 fails as a duplicate.
            var name = (TabView as Presentation.UI.SectionGroup).GetName();
            // The method is compared against PaymentMethodId so that its own name is not flagged
            // as a duplicate. An empty name fails.
            args.IsValid = !PaymentMethod.Exists(p => p.Name.Equals(name) && p.PaymentMethodId != PaymentMethodId) &&
                           !string.IsNullOrEmpty(name);
        }
    }
}
