/*
 * Editor for one culture's content of an email type within an email profile: a subject text box
 * and a media content picker built by the property control factory. The content record is fetched
 * lazily by profile, email type and CultureCode, then cached for the request. When the view saves
 * and the page is valid, the sanitized subject and the picked content id are written onto that
 * record. The record is then added to the profile being saved, the picker is rebuilt and the
 * editor is refreshed with a URL that keeps the ids and the active tab.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileContent : ViewEnabledControl<IEditEmailProfileInformationView>, IMultiLingual
    {
        private global::ZenvaLix.EntitiesV2.EmailContent _emailContent;

        public string CultureCode { get; set; }

        public global::ZenvaLix.EntitiesV2.EmailContent EmailContent
        {
            get
            {
                // Cached on first read, so CultureCode must be set before anything touches
                // EmailContent, because it is part of the lookup.
                if (_emailContent == null)
                    _emailContent = View.EmailProfile.GetContent(View.EmailType, CultureCode);

                return _emailContent;
            }
        }

	    protected void Page_Load(object sender, EventArgs e)
        {
            // Listen when the view is saving
            View.Saving += View_Saving;

            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            // Dynamically added controls must exist on every request, postbacks included, for
            // their posted value to be read back.
            Update(EmailContent.ContentId);

            // Only set default values when not post back
            if(!Page.IsPostBack)
            {
                SubjectTextBox.Text = GetSubject();
                // With the resource text "Subject" and CultureCode "da-DK", the message becomes
                // "Subject (da-DK)".
                SubjectRequiredFieldValidator.ErrorMessage = string.Format("{0} ({1})", GetLocalResourceObject("Subject.Text") as string, CultureCode);
            }
        }

        private string GetSubject()
        {
            // A blank or whitespace-only subject falls back to the email type's name.
            if (string.IsNullOrWhiteSpace(EmailContent.Subject))
                return EmailContent.EmailType.Name;

            return EmailContent.Subject;
        }

        protected IPropertyControlFactory ControlFactory { get; set; }

        private void Update(string contentId)
        {
            ContentPicker.Controls.Clear();
            // The picker is created under the id "MediaContentPicker", the id the save and
            // validate handlers look up with FindControl.
            ContentPicker.Controls.Add(ControlFactory.GetControl(new EmailContentDataTypeDefinition(), "MediaContentPicker", contentId));           
        }

        void View_Saving(object sender, EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (!Page.IsValid) return;

            EmailContent.Subject = base.TextSanitizer.SanitizeInput(SubjectTextBox.Text);
            // The factory reads the picker's value; the as cast gives null if it is not a string.
            var contentId = ControlFactory.GetValue(FindControl("MediaContentPicker")) as string;

            EmailContent.ContentId = contentId;
            EmailContent.EmailProfile = View.EmailProfile;
            EmailContent.EmailType = View.EmailType;

            // Attaches the content to the profile carried by the args being saved.
            e.Entity.EmailProfile.AddEmailContent(EmailContent);
            Update(EmailContent.ContentId);

            // Custom URL
            var url = string.Format("/settings/email/editEmailProfileType.aspx?id={0}&parent={1}&currenttab={2}",
                                    QueryString.Common.Id,
                                    e.Entity.EmailProfile.Id, Request.Form["activetab"]);

            // The URL keeps the current id, the parent profile id and the posted active tab, so
            // the editor reopens on the same tab.
            RefreshEditor(url);
        }

        protected void ContentPicker_Validate(object source, ServerValidateEventArgs args)
        {
            var contentId = ControlFactory.GetValue(FindControl("MediaContentPicker")) as string;            
                args.IsValid =  string.IsNullOrEmpty(contentId);            
        }

        protected virtual string SanitizeOutput(string text)
        {
            // Lets the markup sanitize values before writing them out.
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
