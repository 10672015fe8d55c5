/*
 * When the view saves and the page is valid, copies the name and description from the form onto an
 * email type. A validator checks that no other email type already uses the name.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web;
using PelbeRen.UI.Umbraco.ZenvaLix.Controls;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Email
{
    public class EditEmailTypeBaseProperties : ViewEnabledControl<IEditEmailTypeView>
    {
        protected ValidationSummaryDisplay ValidationSummary1;
        protected TextBox NameTextBox;
        protected TextBox DescriptionTextBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
        }

        private void View_Saving(object sender, EntityCommandEventArgs<EmailType> e)
        {
            if (Page.IsValid)
            {
                e.Entity.Name = NameTextBox.Text;
                e.Entity.Description = DescriptionTextBox.Text;
            }
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // The type being edited, identified by the id query value, is excluded, so keeping its
            // own name passes.
            args.IsValid = !EmailType.Exists(t =>
                t.Name.Equals(NameTextBox.Text) &&
                t.EmailTypeId != QueryString.Common.Id
                );
        }
    }
}
