namespace PelbeRen.Umbraco.ZenvaLix.Settings.Orders
{
    public partial class EditShippingMethodBaseProperties
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.CustomValidator UniqueNameCustomValidator;

        protected global::System.Web.UI.WebControls.DropDownList PaymentMethodDropDown;

        protected global::System.Web.UI.WebControls.DropDownList ShippingMethodCalculatorDropDown;

        protected global::PelbeRen.Umbraco.ZenvaLix.Controls.UmbracoTreePicker ImagePicker;
    }
}
