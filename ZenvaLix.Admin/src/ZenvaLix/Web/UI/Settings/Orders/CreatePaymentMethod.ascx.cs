using System;
using System.Linq;
using System.Web.UI.WebControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Presentation.UI;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreatePaymentMethod : CreateEntityUserControl
    {
        /// <summary>
        /// A soft-deleted or existing method with the same name is reused, and its fee and enabled
        /// state are reset below.
        /// </summary>
        protected void CreateButton_Clicked(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;

            var paymentMethod = PaymentMethod.SingleOrDefault(x => x.Name == NameTextBox.Text) ?? new PaymentMethodFactory().NewWithDefaults((TextSanitizer.SanitizeInput(NameTextBox.Text)));
            paymentMethod.Name = TextSanitizer.SanitizeInput(NameTextBox.Text);
            // Fee is reset to zero and the method enabled even when an existing record is reused.
            paymentMethod.FeePercent = 0;
            paymentMethod.Enabled = true;
            paymentMethod.Deleted = false;
            paymentMethod.Save();

            RedirectToCreatePaymentMethodPage(paymentMethod);
        }

        private void RedirectToCreatePaymentMethodPage(PaymentMethod paymentMethod)
        {
            BuildAndRegisterCreatedScript("/settings/orders/editpaymentmethod.aspx?id=" + paymentMethod.PaymentMethodId);
        }

        private bool ValidatePaymentMethodName()
        {
            return !PaymentMethod.Exists(p => p.Name == NameTextBox.Text && !p.Deleted);
        }

        protected void NameValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = ValidatePaymentMethodName();
        }
    }
}
