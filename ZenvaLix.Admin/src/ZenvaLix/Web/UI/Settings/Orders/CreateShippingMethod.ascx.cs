using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreateShippingMethod : CreateEntityUserControl
    {
        /// <summary>
        /// Only a deleted method with the same name is revived; otherwise a new one is made with
        /// factory defaults.
        /// </summary>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            var shippingMethod = ShippingMethod.FirstOrDefault(x => x.Name == NameTextBox.Text && x.Deleted) ?? new ShippingMethodFactory().NewWithDefaults((TextSanitizer.SanitizeInput(NameTextBox.Text)));
            shippingMethod.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
            shippingMethod.Deleted = false;
            shippingMethod.Save();

            RedirectToCreateShippingMethodPage(shippingMethod);
        }

        private void RedirectToCreateShippingMethodPage(ShippingMethod shippingMethod)
        {
            BuildAndRegisterCreatedScript("/settings/orders/editshippingmethod.aspx?id=" + shippingMethod.ShippingMethodId);
        }

        private bool ValidateShippingMethodName()
        {
            // Deleted methods do not block the name, which lets the revive path above be reached.
            return !ShippingMethod.Exists(s => s.Name.Equals(NameTextBox.Text) && !s.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidateShippingMethodName();
        }
    }
}
