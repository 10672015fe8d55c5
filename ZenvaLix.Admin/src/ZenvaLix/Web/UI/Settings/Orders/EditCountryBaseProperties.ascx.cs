using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditCountryBaseProperties : ViewEnabledControl<IEditCountryView>
    {
        /// <summary>
        /// Handlers are re-attached on every load; data binding happens only on the first request
        /// so posted values are kept.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            if (!Page.IsPostBack)
                DataBind();
        }

        /// <summary>
        /// Selects the saved country's node in the tree on the client after saving.
        /// </summary>
        void View_Saved(object sender, EntityCommandEventArgs<Country> e)
        {
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", JavaScriptFactory.CreateJavascript(JavaScriptFactory.FindAndSelectNode("country_" + e.Entity.Id)));
        }

        /// <summary>
        /// The culture and local name are written only when the page validated, so an invalid code
        /// is never stored.
        /// </summary>
        protected void View_Saving(object sender, EntityCommandEventArgs<Country> e)
        {
            if (Page.IsValid)
            {
                e.Entity.Culture = TextSanitizer.SanitizeInput(CultureCodeTextBox.Text);
                LocalCountryNameLabel.Text = GetLocalCountryName();
            }
        }

        /// <summary>
        /// Returns an empty string for a code RegionInfo rejects, instead of throwing.
        /// </summary>
        protected string GetLocalCountryName()
        {
            if (!ValidateCulture(CultureCodeTextBox.Text))
            {
                return string.Empty;
            }

            return new RegionInfo(CultureCodeTextBox.Text).NativeName;
        }

        protected void CultureCode_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidateCulture(args.Value);
        }

        /// <summary>
        /// A culture is valid exactly when RegionInfo accepts it; it throws ArgumentException for
        /// unknown codes.
        /// </summary>
        private static bool ValidateCulture(string culture)
        {
            try
            {
                new RegionInfo(culture);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
