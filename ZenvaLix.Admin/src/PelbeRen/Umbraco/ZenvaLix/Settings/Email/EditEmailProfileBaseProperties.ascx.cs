/*
 * Edits an email profile's name and keeps it unique. On the view's Saving event, the text box
 * value is copied onto the entity if the page is valid. A server validator fails when another
 * profile already has that name.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation.Web.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailProfileBaseProperties : ViewEnabledControl<IEditEmailProfileView>
    {
        protected TextBox NameTextBox;
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<EmailProfile> e)
        {
            // An invalid page, for example a duplicate name, leaves the entity's name unchanged.
            if (Page.IsValid)
                e.Entity.Name = NameTextBox.Text;
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Profiles whose id equals the query-string id are excluded, so re-saving a profile
            // under its own name still passes. The name comparison uses Equals, which is
            // case-sensitive.
            args.IsValid = !EmailProfile.Exists(p => p.Name.Equals(NameTextBox.Text) && p.EmailProfileId != QueryString.Common.Id);
        }

    }
}
