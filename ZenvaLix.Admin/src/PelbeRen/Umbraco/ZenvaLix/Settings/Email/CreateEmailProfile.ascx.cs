/*
 * A create dialog for an email profile. A click creates and saves a profile under the entered name
 * only when no profile already has that name, then registers a script that leads to the new
 * profile's edit page. The same name check also backs the server-side validator.
 */
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using global::ZenvaLix.EntitiesV2;
    using System.Linq.Expressions;

    public class CreateEmailProfile : global::ZenvaLix.Umbraco.UI.UmbracoCreateEntityUserControl
    {
        protected System.Web.UI.WebControls.TextBox NameTextBox;
        protected System.Web.UI.WebControls.Button CreateButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // A duplicate name returns without any message from this handler and creates nothing.
            // Feedback comes only from the name validator.
            if (!ValidateProfileName())
                return;

            var profile = new EmailProfile();
            profile.Name = NameTextBox.Text;
            profile.Save();
            // The profile's id is read after Save and goes into the edit page URL.
            RedirectToCreatePage(profile);
        }

        private bool ValidateProfileName()
        {
            // True when no existing profile's Name equals the entered text.
            return !EmailProfile.Exists(e => e.Name.Equals(NameTextBox.Text));
        }

        private void RedirectToCreatePage(EmailProfile emailProfile)
        {
            BuildAndRegisterCreatedScript("/umbraco/zenvalix/settings/email/editemailprofile.aspx?id=" + emailProfile.EmailProfileId);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidateProfileName();
        }
    }
}
