/*
 * Sender-fields control on the profile-type page: when the view raises Saving, it copies the
 * sanitized from-name, from-address, Cc and Bcc text onto the record being saved; it binds only on
 * first load.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileTypeInformation : ViewEnabledControl<IEditEmailProfileInformationView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Save changes to the view
            View.Saving += View_Saving;
            if (!Page.IsPostBack)
            {
                // Binding only on the first load keeps posted text from being replaced by
                // data-bound values.
                DataBind();
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<EmailProfileInformation> e)
        {
            // On an invalid page, the entity is left unchanged.
            if (Page.IsValid)
            {
                e.Entity.FromName = base.TextSanitizer.SanitizeInput(FromNameTextBox.Text);
                e.Entity.FromAddress =base.TextSanitizer.SanitizeInput(FromAddressTextBox.Text);
                e.Entity.CcAddress = base.TextSanitizer.SanitizeInput(CcAddressTextBox.Text);
                e.Entity.BccAddress = base.TextSanitizer.SanitizeInput(BccAddressTextBox.Text);
            }
        }

        protected virtual string SanitizeOutput(string text)
        {
            // Lets the markup sanitize stored values before writing them out.
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
