/*
 * Edits one order number series. It creates a new series when the query string marks the request
 * as new, and otherwise loads the existing one by id. The settings-role guard runs when the tab
 * view is built. That tab view holds the edit controls and a custom validator, and its save button
 * runs validation, then the Saving and Save events, then persistence, then Saved. Saving handlers,
 * this page's own among them, copy form values onto the series before it is written.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security.GuardExtensions;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public class EditOrderNumberSerie : ProtectedPage, IEditOrderNumberSerieView, ITabView, INamed
    {
        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Saving;
        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Save;
        public event EventHandler<EntityCommandEventArgs<OrderNumberSerie>> Saved;

       

        public OrderNumberSerie OrderNumberSerie
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeView();
            // Attached on every load, postbacks included, so the handler exists when the save
            // click is processed later in the same request.
            Saving += EditOrderNumberSerie_Saving;
        }

        public System.Web.UI.Control InitializeTabView()
        {
            Guard.Against.NoSettingsRole();
            TabView = ObjectFactory.Instance.Resolve<ITabViewBuilder>().BuildTabView(this, SaveButton_Clicked);
            AddValidators(TabView);
            return TabView;
        }

        public System.Web.UI.Control TabView
        {
            get; set;
        }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            var isValid = Page.IsValid;
            // An invalid form, such as an empty or duplicate name, stops here before any event
            // fires or anything is saved.
            if (isValid == false)
                return;

            var args = new EntityCommandEventArgs<OrderNumberSerie>(OrderNumberSerie);
            OnSaving(args);
            OnSave(args);

            // Written after Saving and Save, so values their handlers copied in, such as prefix,
            // postfix and increment, are included.
            OrderNumberSerie.Save();
            OnSaved(args);

            Refresh(OrderNumberSerie);
            
            ShowFeedback(true, "SavedHeader");
        }

        private void OnSaving(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Saving != null)
            {
                Saving(this, e);
            }
        }

        private void OnSave(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        private void OnSaved(EntityCommandEventArgs<OrderNumberSerie> e)
        {
            if (Saved != null)
            {
                Saved(this, e);
            }
        }

        

        private void InitializeView()
        {
            if (Presentation.Web.QueryString.Common.IsNew == true)
            {
                OrderNumberSerie = new OrderNumberSerie();
                // A new series takes its OrderNumberName from the query-string name. An existing
                // one is found by OrderNumberId, and SingleOrDefault yields null when no id
                // matches.
                OrderNumberSerie.OrderNumberName = Presentation.Web.QueryString.Common.Name;
            }
            else
            {
                OrderNumberSerie = OrderNumberSerie.SingleOrDefault(o => o.OrderNumberId == Presentation.Web.QueryString.Common.Id);
            }
        }

        /// <summary>
        /// Maps to the series' Name, which EditOrderNumberSerie_Saving fills from the section group
        /// just before the save.
        /// </summary>
        public string Name
        {
            get
            {
                return OrderNumberSerie.Name;
            }
            set
            {
                OrderNumberSerie.Name = value;
            }
        }

        void EditOrderNumberSerie_Saving(object sender, EntityCommandEventArgs<OrderNumberSerie> e)
        {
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
            var name = (TabView as Presentation.UI.SectionGroup).GetName();
            // Compares the typed name with the OrderNumberName of every other series. Editing id 2
            // as "Web" fails if id 3 is already named "Web" and passes if only id 2 is. An empty
            // name always fails.
            args.IsValid = !OrderNumberSerie.Exists(s => s.OrderNumberName.Equals(name) && s.OrderNumberId != Presentation.Web.QueryString.Common.Id) &&
                           !string.IsNullOrEmpty(name);
        }
    }
}
