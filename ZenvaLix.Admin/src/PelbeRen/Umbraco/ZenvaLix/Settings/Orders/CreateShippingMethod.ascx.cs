/*
 * Creates a shipping method from a name and registers a script that opens its edit page. Names
 * already held by non-deleted shipping methods fail server validation.
 */
using System;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Umbraco.UI;
using ZenvaLix.EntitiesV2;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public class CreateShippingMethod : UmbracoCreateEntityUserControl
    {
        protected TextBox NameTextBox;
        protected Button CreateButton;

        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            // This stops when validators failed, so a taken name never reaches creation.
            if (!Page.IsValid) return;

            var shippingMethod = new ShippingMethod();
            shippingMethod.Name = NameTextBox.Text;
            shippingMethod.Save();
            RedirectToCreateShippingMethodPage(shippingMethod);
        }

        private void RedirectToCreateShippingMethodPage(ShippingMethod shippingMethod)
        {
            BuildAndRegisterCreatedScript(
              "/umbraco/zenvalix/settings/orders/editshippingmethod.aspx?id=" + shippingMethod.ShippingMethodId);
        }

        private bool ValidateShippingMethodName()
        {
            // Deleted methods are ignored, so a deleted method's name can be reused. The match is
            // exact and case-sensitive.
            return !ShippingMethod.Exists(s => s.Name.Equals(NameTextBox.Text) && !s.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidateShippingMethodName();
        }
    }
}
