/*
 * Edit page for an email profile, driven by EditEmailProfilePresenter with the page itself
 * injected as the view. A resolved tab view builder builds the tabs and wires their save action to
 * SaveButton_Clicked, and a custom name validator is added to the tab view. A valid save raises
 * Saving, Save and Saved in that order on one shared args object, then refreshes and shows
 * feedback. The page's own Saving handler copies the name typed in the tab view's SectionGroup
 * onto the profile.
 */
using System;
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
    public partial class EditEmailProfile : EnsuredPresentedPage<EditEmailProfilePresenter, IEditEmailProfileView>, IEditEmailProfileView, ITabView, INamed
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Event subscriptions do not survive a postback, so the handler is attached on every
            // load; the click event fires after Load, so it is in place when Saving is raised.
            Saving += EditEmailProfile_Saving;   
        }

        protected override IEditEmailProfileView ViewToInject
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
            // Putting the validator inside the tab view makes its result part of Page.IsValid,
            // which the save handler checks first.
            AddValidators(TabView);
            return TabView;
        }

        public Control TabView { get; set; }

        #region Implementation of ISaveableView<EmailProfile>

        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Saving;

        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Save;

        public event EventHandler<EntityCommandEventArgs<EmailProfile>> Saved;
        
        public EmailProfile EmailProfile { get; set; }

        #endregion

        #region

        public bool IsNew { get { return QueryString.Common.IsNew; } }

        public int EmailProfileId { get { return QueryString.Common.Id; } }

        #endregion

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if (!Page.IsValid) return;
            var entityCommandEventArgsEmailProfile = new EntityCommandEventArgs<EmailProfile>(EmailProfile);
            // One args object goes through all three events, so an entity change made by a Saving
            // handler is visible to the Save and Saved handlers.
            OnSaving(entityCommandEventArgsEmailProfile);
            OnSave(entityCommandEventArgsEmailProfile);
            OnSaved(entityCommandEventArgsEmailProfile);

            // Refresh and the feedback text use the profile after all three events have run.
            Refresh(EmailProfile);
            ShowFeedback("EmailProfileSavedHeader", "EmailProfileSavedBody", entityCommandEventArgsEmailProfile.Entity.Name);
        }

        private void OnSaving(EntityCommandEventArgs<EmailProfile> e)
        {
            // Raising an event with no subscribers would throw NullReferenceException, hence the
            // null check; the same holds for the next two raisers.
            if (Saving != null) Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailProfile> e)
        {
            if (Save != null) Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailProfile> e)
        {
            if (Saved != null) Saved(this, e);
        }

        #region INamed implementation

        public string Name
        {
            // Goes straight through to EmailProfile, so it throws if EmailProfile is null.
            get { return EmailProfile.Name; }
            set { EmailProfile.Name = value; }
        }

        #endregion

        private void EditEmailProfile_Saving(object sender, EntityCommandEventArgs<EmailProfile> e)
        {
            // TabView must be a SectionGroup; otherwise the as cast yields null and GetName
            // throws.
            Name = ((TabView as SectionGroup).GetName());
        }

        public void AddValidators(Control tabView)
        {
            var nameValidator = new CustomValidator();
            nameValidator.ErrorMessage = GetGlobalResourceObject("Admin", "nameValidator_error").ToString();
            nameValidator.ServerValidate += Validator_ServerValidate;
            nameValidator.Display = ValidatorDisplay.None;
            tabView.Controls.Add(nameValidator);
        }

        private void Validator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            var tabView = (TabView as SectionGroup);
            var name = tabView.GetName();
            // Valid only when the name is non-empty and no profile with a different id than the
            // query string's holds exactly this name. For example, with the query id 3, keeping
            // profile 3's own name passes, while taking profile 5's name fails.
            args.IsValid = !(EmailProfile.Exists(x => x.Name.Equals(name) && x.EmailProfileId != QueryString.Common.Id)) && !string.IsNullOrEmpty(name);
        }        
    }
}
