/*
 * Edits one language's description of a shipping method: its display name, description text and
 * delivery text. The culture is set through CultureCode. On Saving, the sanitized text box values
 * are written to the description for that culture, and the description is handed to the entity.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodDescription : ViewEnabledControl<IEditShippingMethodView>, IMultiLingual
    {
        private ShippingMethodDescription _description;

        /// <summary>
        /// The description is fetched once per request, on first access, for the current
        /// CultureCode. CultureCode must therefore be set before anything reads Description.
        /// </summary>
        protected ShippingMethodDescription Description
        {
            get { return _description ?? (_description = View.ShippingMethod.GetDescription(CultureCode)); }
        }

        public string CultureCode { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;

            if (!Page.IsPostBack)
            {
                DataBind();
            }
        }

        private void View_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            
            Description.DisplayName = TextSanitizer.SanitizeInput(DisplayNameTextBox.Text);
            Description.Description = TextSanitizer.SanitizeInput(DescriptionTextBox.Text);
            Description.DeliveryText = TextSanitizer.SanitizeInput(DeliveryTextTextBox.Text);

            // The description is attached to the entity only after its fields have been filled.
            e.Entity.AddShippingMethodDescription(Description);
        }

        protected virtual string SanitizeOutput(string text)
        {
            return TextSanitizer.SanitizeOutput(text);
        }
    }
}
