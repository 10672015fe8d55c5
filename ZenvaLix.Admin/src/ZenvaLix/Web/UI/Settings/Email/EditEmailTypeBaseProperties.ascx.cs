/*
 * Base-properties control on the email type edit page: it binds on first load and, when the view
 * raises Saving on a valid page, writes the sanitized description text onto the email type being
 * saved.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Web.UI.Controls;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailTypeBaseProperties : ViewEnabledControl<IEditEmailTypeView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Save changes to the view
            View.Saving += View_Saving;
            if (!Page.IsPostBack)
            {
                // Binding only on the first load keeps the posted description from being
                // overwritten.
                DataBind();
            }            
        }

        private void View_Saving(object sender, Presentation.Views.Catalog.EntityCommandEventArgs<EmailType> e)
        {
            // On an invalid page, the description is left unchanged.
            if(Page.IsValid)
            {
                e.Entity.Description = base.TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
            }
        }

        protected virtual string SanitizeOutput(string text)
        {
            // Lets the markup sanitize the stored description before writing it out.
            return TextSanitizer.SanitizeOutput(text);
        }        
    }
}
