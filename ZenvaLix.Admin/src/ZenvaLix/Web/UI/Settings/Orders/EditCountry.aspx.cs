using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Pages;
using static ZenvaLix.Presentation.Web.QueryString;
using ZenvaLix.Security;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditCountry : ProtectedPage, IEditCountryView, ITabView, INamed
    {
        public Country Country { get; set; }

        #region Events

        public event EventHandler<EntityCommandEventArgs<Country>> Saving;
        public event EventHandler<EntityCommandEventArgs<Country>> Save;
        public event EventHandler<EntityCommandEventArgs<Country>> Saved;

        #endregion

        /// <summary>
        /// The Saving handler is attached on every load because event subscriptions do not survive
        /// postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeView();
            Saving += EditCountry_Saving;
        }

        /// <summary>
        /// Order matters: Saving copies the tab values into the entity, Save lets subscribers act,
        /// then the entity is persisted before Saved fires and the view refreshes.
        /// </summary>
        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if (Page.IsValid)
            {
                var eventArgs = new EntityCommandEventArgs<Country>(Country);
                OnSaving(eventArgs);
                OnSave(eventArgs);
                Country.Save();
                OnSaved(eventArgs);
                Refresh(Country);
                ShowFeedback(true, "SavedHeader", String.Empty);
            }
        }

        private void OnSaving(EntityCommandEventArgs<Country> e)
        {
            if (Saving != null)
            {
                Saving.Invoke(this, e);
            }
        }

        private void OnSave(EntityCommandEventArgs<Country> e)
        {
            if (Save != null)
            {
                Save.Invoke(this, e);
            }
        }

        private void OnSaved(EntityCommandEventArgs<Country> e)
        {
            if (Saved != null)
            {
                Saved.Invoke(this, e);
            }
        }

        public Control InitializeTabView()
        {
            var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();

            TabView =
                builder.
                    BuildTabView(
                        this,
                        SaveButton_Clicked);

            AddValidators(TabView);

            return TabView;
        }

        public Control TabView { get; set; }

        /// <summary>
        /// Throws for users without the settings role before any country is loaded.
        /// </summary>
        private void InitializeView()
        {
            Guard.Against.NoSettingsRole();

            // A new country is built from the query string name; otherwise it is loaded by id and
            // may be null when the id matches none.
            if (Presentation.Web.QueryString.Common.IsNew)
            {
                Country = new Country
                              {
                                  Name = TextSanitizer.SanitizeInput(Presentation.Web.QueryString.Common.Name),
                              };
            }
            else
            {
                Country = Country.SingleOrDefault(c => c.CountryId == Presentation.Web.QueryString.Common.Id);
            }
        }

        public string Name
        {
            get { return Country.Name; }
            set { Country.Name = value; }
        }

        /// <summary>
        /// Copies the name edited in the tab view into the entity before it is saved.
        /// </summary>
        private void EditCountry_Saving(object sender, EntityCommandEventArgs<Country> e)
        {
            Name = ((SectionGroup)TabView).GetName();
        }

        /// <summary>
        /// Display is None so the error appears only in a summary, not beside a field.
        /// </summary>
        public void AddValidators(Control tabView)
        {
            //Name
            CustomValidator validator = new CustomValidator();
            validator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            validator.ServerValidate += Validator_ServerValidate;
            validator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(validator);
        }

        /// <summary>
        /// A name is valid when it is not empty and no other country, deleted or not, uses it; the
        /// country being edited is excluded by id.
        /// </summary>
        void Validator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            var name = ((SectionGroup)TabView).GetName();

            var isValid = !Country.Exists(x => x.Name.Equals(name) && x.CountryId != Presentation.Web.QueryString.Common.Id) && !string.IsNullOrEmpty(name);
            args.IsValid = isValid;
        }

    }
}
