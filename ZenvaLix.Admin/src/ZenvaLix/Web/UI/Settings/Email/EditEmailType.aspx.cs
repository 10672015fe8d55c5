/*
 * Edit page for an email type, driven by EditEmailTypePresenter with the page itself injected as
 * the view. A resolved tab view builder builds the tabs and wires their save action to
 * SaveButton_Clicked, and a custom name validator is added to them. A valid save raises Saving,
 * Save and Saved in order on one shared args object, then refreshes and shows feedback naming the
 * type. The page's own Saving handler copies the tab view's name onto the email type.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation.Presenters.Settings.Email;
using ZenvaLix.Presentation.UI;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Pages;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailType : EnsuredPresentedPage<EditEmailTypePresenter, IEditEmailTypeView>, IEditEmailTypeView, ITabView, INamed
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Event subscriptions do not survive a postback, so the handler is attached on every
            // load, before the click event raises Saving.
            Saving += EditEmailType_Saving;   
        }

        protected override IEditEmailTypeView ViewToInject
        {
            get
            {
                // The presenter receives this page as its view.
                return this;
            }
        }

        public Control InitializeTabView()
        {
            var builder = ObjectFactory.Instance.Resolve<ITabViewBuilder>();
            TabView = builder.BuildTabView(this, SaveButton_Clicked);
            // The validator sits inside the tab view, so its result counts in Page.IsValid.
            AddValidators(TabView);
            return TabView;
        }

        public Control TabView { get; set; }

        #region Implementation of ISaveableView<EmailType>

        public event EventHandler<EntityCommandEventArgs<EmailType>> Saving;

        public event EventHandler<EntityCommandEventArgs<EmailType>> Save;

        public event EventHandler<EntityCommandEventArgs<EmailType>> Saved;
        
        public EmailType EmailType { get; set; }

        #endregion

        #region 

        public bool IsNew { get { return QueryString.Common.IsNew; } }

        public int EmailTypeId { get { return QueryString.Common.Id; } }

        public IList<EmailParameter> Parameters { get; set; }


        #endregion

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if (!Page.IsValid) return;
            var entityCommandEventArgsEmailType = new EntityCommandEventArgs<EmailType>(EmailType);
            // One args object is shared, so changes made by Saving handlers, such as the name and
            // description, reach the Save and Saved handlers.
            OnSaving(entityCommandEventArgsEmailType);
            OnSave(entityCommandEventArgsEmailType);
            OnSaved(entityCommandEventArgsEmailType);

            Refresh(EmailType);
            ShowFeedback("EmailTypeSavedHeader", "EmailTypeSavedBody", entityCommandEventArgsEmailType.Entity.Name);
        }

        private void OnSaving(EntityCommandEventArgs<EmailType> e)
        {
            // Raising an event with no subscribers would throw NullReferenceException, hence the
            // null check; the same holds for the next two raisers.
            if (Saving != null) Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailType> e)
        {
            if (Save != null) Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailType> e)
        {
            if (Saved != null) Saved(this, e);
        }

        #region INamed implementation

        public string Name
        {
            get { return EmailType.Name; }
            // Goes straight through to EmailType, so it throws if EmailType is null.
            set { EmailType.Name = value; }
        }

        #endregion

        private void EditEmailType_Saving(object sender, EntityCommandEventArgs<EmailType> e)
        {
            // TabView must be a SectionGroup; otherwise the as cast yields null and GetName
            // throws.
            Name = ((TabView as SectionGroup).GetName());
        }

        public void AddValidators(Control tabView)
        {
            var NameValidator = new CustomValidator();
            NameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            NameValidator.ServerValidate += Validator_ServerValidate;
            NameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(NameValidator);
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var tabView = (TabView as SectionGroup);
            var name = tabView.GetName();
            // Valid only for a non-empty name that no email type with another id holds. For
            // example, with the query id 2, keeping type 2's name passes, while reusing type 7's
            // name fails.
            args.IsValid = !(EmailType.Exists(t => t.Name.Equals(name) && t.EmailTypeId != QueryString.Common.Id)) && !string.IsNullOrEmpty(name);
        }
    }
}
