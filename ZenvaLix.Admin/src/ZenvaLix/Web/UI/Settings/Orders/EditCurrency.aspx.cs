/*
 * Edits one currency in the settings admin. It creates a new currency when the query string marks
 * the request as new, and otherwise loads the existing one by id. A tab view from the resolved
 * builder holds the edit controls and a custom validator. Its save button runs validation, then
 * the Saving and Save events, then persistence, then Saved. Saving handlers, this page's own among
 * them, copy form values onto the entity before it is written.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public class EditCurrency : ProtectedPage, IEditCurrencyView, ITabView, INamed
    {
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.Currency>> Saving;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.Currency>> Save;
        public event EventHandler<EntityCommandEventArgs<EntitiesV2.Currency>> Saved;

        public Currency Currency
        {
            get;
            set;
        }

        public bool IsNew
        {
            get { return Presentation.Web.QueryString.Common.IsNew; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Guard.Against.NoSettingsRole();
            InitializeView();
            // Subscribed on every load, postbacks included, because the save click is handled
            // after Load and needs this handler attached in that request.
            Saving += EditCurrency_Saving;
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            // Returning here skips every event and the save, so an invalid form, such as a
            // duplicate ISO code, leaves the entity unwritten.
            var isValid = Page.IsValid;
            if (isValid == false)
                return;

            var args = new EntityCommandEventArgs<Currency>(Currency);
            OnSaving(args);
            OnSave(args);
            // Persists between Save and Saved, so Saving and Save handlers change the entity
            // before it is written, and Saved handlers see it afterwards.
            Currency.Save();
            OnSaved(args);

            Refresh(Currency);
            ShowFeedback(true, "SavedHeader");
        }

        private void OnSaving(EntityCommandEventArgs<Currency> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        private void OnSave(EntityCommandEventArgs<Currency> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        private void OnSaved(EntityCommandEventArgs<Currency> e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        public System.Web.UI.Control InitializeTabView()
        {
            TabView = ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, SaveButton_Clicked);
            AddValidators(TabView);
            return TabView;
        }

        public System.Web.UI.Control TabView
        {
            get; set;
        }

        private void InitializeView()
        {
            // A new currency starts with the sanitized query-string name as its ISO code.
            // Otherwise the currency is looked up by query-string id, and SingleOrDefault leaves
            // Currency null when no currency matches.
            if (Presentation.Web.QueryString.Common.IsNew == true)
            {
                Currency = new Currency();
                Currency.ISOCode = TextSanitizer.SanitizeInput(Presentation.Web.QueryString.Common.Name);
            }
            else
            {
                Currency = Currency.SingleOrDefault(c => c.CurrencyId == Presentation.Web.QueryString.Common.Id);
            }  
        }

        public string Name
        {
            get
            {
                return Currency.ISOCode;
            }
            set
            {
                Currency.ISOCode = value;
            }
        }

        void EditCurrency_Saving(object sender, EntityCommandEventArgs<Currency> e)
        {
            // Reads the name typed into the tab view's section group and writes it to ISOCode
            // through the Name property.
            Name = (TabView as Presentation.UI.SectionGroup).GetName();
        }

        public void AddValidators(System.Web.UI.Control tabView)
        {
            var customValidator = new CustomValidator();
            customValidator.ErrorMessage = GetGlobalResourceObject("Admin", "isoCodeValidator_error").ToString();
            customValidator.ServerValidate += Validator_ServerValidate;
            customValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(customValidator);
        }

        void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var name = (TabView as Presentation.UI.SectionGroup).GetName();
            // Valid only when the name is non-empty and no other currency uses it. For example,
            // editing id 5 as "EUR" passes when only id 5 has "EUR", but fails when id 7 also has
            // it.
            args.IsValid = !Currency.Exists(x => x.ISOCode.Equals(name) && x.CurrencyId != (Presentation.Web.QueryString.Common.Id)) &&
                           !string.IsNullOrEmpty(name);
        }
    }
}
