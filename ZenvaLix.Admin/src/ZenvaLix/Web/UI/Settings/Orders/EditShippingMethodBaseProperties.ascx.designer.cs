using System.Web.UI.WebControls;

namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditShippingMethodBaseProperties
    {
        protected DropDownList PaymentMethodDropDown;

        protected DropDownList ShippingMethodCalculatorDropDown;

        protected PlaceHolder ImagePicker;
    }
}
