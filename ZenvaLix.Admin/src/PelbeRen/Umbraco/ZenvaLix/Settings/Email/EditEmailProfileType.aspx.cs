/*
 * Admin page for editing the information that an email profile holds for one email type. Page_Load
 * loads the parent profile from the query string and then finds the matching
 * EmailProfileInformation, or builds an unsaved one linked to that profile and type. The tab
 * view's save button runs SaveButton_Clicked. Once the page is valid, it raises Saving and Save to
 * subscribers, stores the information, raises Saved and shows a confirmation bubble. All three
 * events share one event-args object that wraps the same entity, so changes made by Saving or Save
 * handlers are included when the entity is stored.
 */
using System;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Umbraco;
using umbraco.uicontrols;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailProfileType : UmbracoProtectedPage, IEditEmailProfileInformationView
    {
        protected int EmailProfileId
        {
            get
            {
                return QueryString.Email.ParentEmailProfileId;
            }
        }

        public EmailType EmailType
        {
            get
            {
                // This is fetched again from the query-string Id on every read and is not cached.
                return EmailType.Get(QueryString.Common.Id);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // EmailProfile must be set before GetEmailProfileInformation runs, because that method
            // copies it onto a newly created entity.
            EmailProfile = EmailProfile.Get(EmailProfileId);
            EmailProfileInformation = GetEmailProfileInformation();
        }

        public override void InitializeTabView(TabView tabView)
        {
            var builder = new TabViewBuilder();
            // Passes this page as the view and SaveButton_Clicked as the handler for the save
            // button.
            builder.BuildTabView(tabView, this, true, SaveButton_Clicked);
        }

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Saving;

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Save;

        public event EventHandler<EntityCommandEventArgs<EmailProfileInformation>> Saved;

        public EmailProfile EmailProfile { get; set; }

        public EmailProfileInformation EmailProfileInformation { get; set; }

        private void SaveButton_Clicked(object sender, ImageClickEventArgs e)
        {
            if(!Page.IsValid)
                return;

            var emailProfileInformationEventArgs = new EntityCommandEventArgs<EmailProfileInformation>(EmailProfileInformation);

            OnSaving(emailProfileInformationEventArgs);

            // Save handlers, like Saving handlers, run before the entity is stored; only Saved
            // handlers see it after the write.
            OnSave(emailProfileInformationEventArgs);

            EmailProfileInformation.Save();

            OnSaved(emailProfileInformationEventArgs);

            ShowSpeechBubble(speechBubbleIcon.save, "EmailInformationSavedHeader", "EmailInformationSavedBody");

        }

        private void OnSaving(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            // The null check skips raising the event when no handler is subscribed.
            if (Saving != null)
                Saving(this, e);
        }

        private void OnSave(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (Save != null)
                Save(this, e);
        }

        private void OnSaved(EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (Saved != null)
                Saved(this, e);
        }

        private EmailProfileInformation GetEmailProfileInformation()
        {
            EmailProfileInformation information;

            // Get the single item if it exists - otherwise new up a new entity
            var infoQuery = EmailProfileInformation.Find(p => p.EmailProfileId == EmailProfileId &&
                        p.EmailTypeId == EmailType.EmailTypeId);

            // If the query returns several matches, only the first one is used.
            if (infoQuery.Count > 0)
                information = infoQuery[0];
            else
            {
                // The new entity is not stored here; it is written only when the save button is
                // clicked.
                information = new EmailProfileInformation();
                information.EmailProfile = EmailProfile;
                information.EmailType = EmailType;
            }

            return information;
        }
    }
}
