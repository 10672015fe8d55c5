/*
 * Edits the per-culture display name, description and delivery text of a shipping method. The
 * description record is loaded lazily for CultureCode. When the view raises Saved and the page is
 * valid, the form values are copied into that record and saved.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Views.Settings.Security;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Presentation;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public class EditShippingMethodDescription : ViewEnabledControl<IEditShippingMethodView>, IMultiLingual
    {
        private ShippingMethodDescription _description;

        protected TextBox DisplayNameTextBox;
        protected TextBox DescriptionTextBox;
        protected TextBox DeliveryTextTextBox;

        protected ShippingMethodDescription Description
        {
            get
            {
                // Fetched once per control instance, so CultureCode has to be set before the first
                // access.
                if (_description == null)
                    _description = base.View.ShippingMethod.GetDescription(CultureCode);

                return _description;
            }
        }

        public string CultureCode { get; set; }

        #region Page methods
        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saved += View_Saved;
        }
        #endregion

        #region View events
        private void View_Saved(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (Page.IsValid)
            {
                // The description is tied to the entity carried by the Saved event, which is the
                // shipping method that was just saved.
                Description.ShippingMethod = e.Entity;
                Description.DisplayName = DisplayNameTextBox.Text;
                Description.Description = DescriptionTextBox.Text;
                Description.DeliveryText = DeliveryTextTextBox.Text;
                Description.Save();
            }
        }
        #endregion
    }
}
