/*
 * Base-properties control on the email profile edit page: it binds on first load and hooks into
 * the view's Saving event.
 */
using System;
using ZenvaLix.Presentation.Views.Settings.Email;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileBaseProperties : ViewEnabledControl<IEditEmailProfileView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Save changes to the view
            this.View.Saving += View_Saving;
            if (!Page.IsPostBack)
            {
                // Binding only on the first load keeps posted values from being overwritten by
                // data-bound ones.
                DataBind();
            }
        }

        private void View_Saving(object sender, Presentation.Views.Catalog.EntityCommandEventArgs<EntitiesV2.EmailProfile> e)
        {
            if (Page.IsValid)
            {
            }
        }

        protected virtual string SanitizeOutput(string text)
        {
            // Lets the markup sanitize values before writing them out.
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
