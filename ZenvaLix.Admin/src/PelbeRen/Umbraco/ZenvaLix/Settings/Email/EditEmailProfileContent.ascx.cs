/*
 * Edits the subject and content page of one email type in one culture within an email profile
 * editor. The content record is loaded lazily from the view's profile. On each load the control
 * subscribes to the view's Saved event, and when the page is valid it writes the form values into
 * that record and saves it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation;
using ZenvaLix.EntitiesV2;
using PelbeRen.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailProfileContent : ViewEnabledControl<IEditEmailProfileInformationView>, IMultiLingual
    {

        private EmailContent _emailContent;

        protected TextBox SubjectTextBox;
        protected Localize Localize1;
        protected Localize Localize2;
        protected UmbracoTreePicker ContentPicker;

        public string CultureCode { get; set; }

        public EmailContent EmailContent 
        { 
            get 
            { 
                
                // Loaded once per control instance; CultureCode must be set before the first
                // access because it selects which content is fetched.
                if(_emailContent == null)
                    _emailContent = base.View.EmailProfile.GetContent(base.View.EmailType, CultureCode);

                return _emailContent;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
        }

        private void View_Saved(object sender, EntityCommandEventArgs<EmailProfileInformation> e)
        {
            if (Page.IsValid)
            {
                EmailContent.Subject = SubjectTextBox.Text;
                // When no content is picked, ContentId is stored as 0.
                if (ContentPicker.SelectedValue.HasValue)
                    EmailContent.ContentId = ContentPicker.SelectedValue.Value;
                else
                EmailContent.ContentId = 0;
                EmailContent.EmailProfile = View.EmailProfile;
                EmailContent.EmailType = View.EmailType;
                EmailContent.Save();
            }
        }

        protected void ContentPicker_Validate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ContentPicker.HasValue;
        }
    }
}
