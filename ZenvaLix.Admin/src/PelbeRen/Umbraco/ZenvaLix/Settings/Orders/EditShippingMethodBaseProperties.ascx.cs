/*
 * Edits a shipping method's name, image, default payment method and calculator service, as part of
 * a larger view. It does not save anything itself. It fills the entity from the form when the view
 * raises Saving, and it rebinds the image picker after Saved. A custom validator blocks duplicate
 * names.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web;

namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public partial class EditShippingMethodBaseProperties : ViewEnabledControl<IEditShippingMethodView>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // These handlers are attached on every load, postbacks included, because event
            // subscriptions are not kept across requests.
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            // The blank-valued first entry means no default payment method; View_Saving maps any
            // value that is not an integer to null. A postback gets it back from view state.
            if (!Page.IsPostBack)
                PaymentMethodDropDown.Items.Insert(0, new ListItem((string)GetLocalResourceObject("NoPaymentMethod.Text"), ""));

            // This runs after the blank entry is inserted, so an empty selection has a matching
            // item. On a postback, the lists keep what the user picked.
            if (!Page.IsPostBack)
            {
                SetPaymentMethod();
                SetCalculator();
            }
        }

        protected void View_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            e.Entity.Name = NameTextBox.Text;
            e.Entity.ImageMediaId = ImagePicker.SelectedValue;

            int paymentMethodId;
            if (int.TryParse(PaymentMethodDropDown.SelectedValue, out paymentMethodId))
                e.Entity.DefaultPaymentMethod = PaymentMethod.Get(paymentMethodId);
            else
                e.Entity.DefaultPaymentMethod = null;

            string serviceName = ShippingMethodCalculatorDropDown.SelectedValue;

            // An empty calculator choice is stored as null, not as an empty string.
            if (!string.IsNullOrEmpty(serviceName))
                e.Entity.ServiceName = serviceName;
            else
                e.Entity.ServiceName = null;
        }

        private void View_Saved(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            // The picker is rebound so it shows the image that was just saved.
            ImagePicker.DataBind();
        }

        private void SetCalculator()
        {
            if (!string.IsNullOrEmpty(View.ShippingMethod.ServiceName))
                ShippingMethodCalculatorDropDown.SelectedValue = View.ShippingMethod.ServiceName;
        }

        private void SetPaymentMethod()
        {
            if (View.ShippingMethod.PaymentMethodId.HasValue)
                PaymentMethodDropDown.SelectedValue = View.ShippingMethod.PaymentMethodId.Value.ToString();
            else
                PaymentMethodDropDown.SelectedValue = string.Empty;
        }

        protected void NameTextBox_CustomValidation(object source, ServerValidateEventArgs args)
        {
            // The name is valid only if no other non-deleted method has it. For example, editing
            // method 5 as "Express" fails if method 7 is "Express", but passes if method 7 is
            // deleted.
            args.IsValid = ShippingMethod.All().Where(x =>
                !x.Deleted &&
                x.Name == NameTextBox.Text &&
                x.ShippingMethodId != View.ShippingMethodId).Count() == 0;
        }
    }
}
