/*
 * Edits a shipping method's image, its default payment method and its shipping calculator. The
 * image picker is rebuilt on every request through the property control factory, and rebuilt again
 * after a save. On the first load both drop-downs are bound and set from the entity. Saving writes
 * the picker value, the chosen payment method (or none) and the calculator name (or null) back
 * onto the entity.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Views.Catalog;
using ZenvaLix.Presentation.Views.Settings.Orders;
using ZenvaLix.Presentation.Web.Controls;
using ZenvaLix.Presentation.Web.Controls.Extensions;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodBaseProperties : ViewEnabledControl<IEditShippingMethodView>
    {
        public IPropertyControlFactory ControlFactory { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            View.Saving += View_Saving;
            View.Saved += View_Saved;

            // The empty-value entry stands for "no default payment method"; in Saving it fails
            // int.TryParse and clears the default. A postback gets it back from view state.
            if (!Page.IsPostBack)
                PaymentMethodDropDown.Items.Insert(0, new System.Web.UI.WebControls.ListItem((string)GetLocalResourceObject("NoPaymentMethod.Text"), ""));

            // Page is assigned to the factory before Update makes its first GetControl call.
            ControlFactory = ObjectFactory.Instance.Resolve<IPropertyControlFactory>();
            ControlFactory.Page = Page;

            // The picker is recreated on every request, postbacks included, so that View_Saving
            // can find the "ShippingImage" control and read its posted value.
            Update(View.ShippingMethod.ImageMediaId);

            if (!Page.IsPostBack)
            {
                SetPaymentMethod();
                SetCalculator();
            }
        }

        private void Update(string imageMediaId)
        {
            // Clearing first keeps only one control with the ID "ShippingImage" in the
            // placeholder.
            ImagePicker.Controls.Clear();
            ImagePicker.Controls.Add(ControlFactory.GetControl(new MediaDataTypeDefinition(), "ShippingImage", imageMediaId));
        }

        protected void View_Saving(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            if (!Page.IsValid)
            {
                return;
            }

            e.Entity.ImageMediaId = (string)ControlFactory.GetValue(this.FindControl("ShippingImage"));

            var paymentMethodId = 0;
            if (int.TryParse(PaymentMethodDropDown.SelectedValue, out paymentMethodId))
            {
                e.Entity.DefaultPaymentMethod = PaymentMethod.Get(paymentMethodId);
            }
            else
            {
                e.Entity.DefaultPaymentMethod = null;
            }
                
            // An empty selection stores null instead of an empty string.
            var shippingCalculator = TextSanitizer.SanitizeInput(ShippingMethodCalculatorDropDown.SelectedValue);
            if (!string.IsNullOrEmpty(shippingCalculator))
            {
                e.Entity.ServiceName = shippingCalculator;
            }
            else
            {
                e.Entity.ServiceName = null;
            }
        }

        private void View_Saved(object sender, EntityCommandEventArgs<ShippingMethod> e)
        {
            // The picker is rebuilt from the entity as it stands after the save.
            Update(View.ShippingMethod.ImageMediaId);
        }

        private void SetCalculator()
        {
            ShippingMethodCalculatorDropDown.DataBind();

            // The value is set only if the stored name is one of the items, because setting
            // SelectedValue to a value that is not in the list raises an error.
            if (!string.IsNullOrEmpty(View.ShippingMethod.ServiceName) &&
                ShippingMethodCalculatorDropDown.Items.FindByValue(View.ShippingMethod.ServiceName) != null)
            {
                ShippingMethodCalculatorDropDown.SelectedValue = View.ShippingMethod.ServiceName;
            }
        }

        private void SetPaymentMethod()
        {
            PaymentMethodDropDown.DataBind();

            if (View.ShippingMethod.DefaultPaymentMethod != null)
            {
                PaymentMethodDropDown.SelectedValue = View.ShippingMethod.DefaultPaymentMethod.PaymentMethodId.ToString();
            }
            else
            {
                // An empty string selects the entry with no value that Page_Load inserts, meaning
                // "no default payment method".
                PaymentMethodDropDown.SelectedValue = string.Empty;
            }
        }
    }
}
