/*
 * Handles the form that creates an email type, in the same way as the profile form. If the page
 * validators pass, it revives a deleted type with the typed name or makes a new one, saves it, and
 * registers a script that opens its edit page. The name validator rejects any name that an
 * existing type already has.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class CreateEmailType : CreateEntityUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // The outcome depends on the page's validators, the required-field check and the name
            // check served by NameValidator_ServerValidate, having reported their results.
            if (!Page.IsValid)
            {
                return;
            }

            // Reanimate an existing email type or create a new one 
            var emailType =
                EmailType.FirstOrDefault(x => x.Name == NameTextBox.Text && x.Deleted) ?? new EmailType();
            // The deleted-type lookup matches the raw text, while the stored name is the sanitized
            // text.
            emailType.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
            emailType.Deleted = false;
            emailType.Save();

            RedirectToCreatePage(emailType);
        }

        private bool ValidateName()
        {
            return !EmailType.Exists(e => e.Name.Equals(NameTextBox.Text));
        }

        private void RedirectToCreatePage(EmailType emailType)
        {
            BuildAndRegisterCreatedScript("/settings/email/editemailtype.aspx?id=" + emailType.EmailTypeId);
        }

        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = ValidateName();
        }
    }
}
