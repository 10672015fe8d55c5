/*
 * Handles the form that creates an email profile. On a click it checks that no profile already has
 * the typed name. It then reuses a deleted profile with that name if there is one, or makes a new
 * one, clears its deleted flag, saves it, and registers a script that opens the edit page for it.
 * The same name check also backs the server-side validator.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class CreateEmailProfile : CreateEntityUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // This runs the validator's name check directly instead of reading Page.IsValid, so a
            // name already in use stops here and nothing is saved.
            if (!ValidateProfileName())
            {
                return;
            }
            
            // Reanimate an existing profile with the name or create a new one  
            var emailProfile =
                EmailProfile.FirstOrDefault(x => x.Name == NameTextBox.Text && x.Deleted) ?? new EmailProfile();
            // The deleted-profile lookup above matches the raw text box value, but the name stored
            // is the sanitized form of that text.
            emailProfile.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
            emailProfile.Deleted = false;
            emailProfile.Save();

            RedirectToCreatePage(emailProfile);
        }

        private bool ValidateProfileName()
        {
            return !EmailProfile.Exists(e => e.Name.Equals(NameTextBox.Text));
        }

        private void RedirectToCreatePage(EmailProfile emailProfile)
        {
            // The link uses the id of the entity just saved, which is why this call comes after
            // Save.
            BuildAndRegisterCreatedScript("/settings/email/editemailprofile.aspx?id=" + emailProfile.EmailProfileId);
        }

        protected void NameValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
        {
            args.IsValid = ValidateProfileName();
        }
    }
}
