namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class EditCountryBaseProperties
    {
        protected global::System.Web.UI.WebControls.TextBox CultureCodeTextBox;

        protected global::System.Web.UI.WebControls.CustomValidator CultureCodeExistsCustomValidator;

        protected global::System.Web.UI.WebControls.Label LocalCountryNameLabel;
    }
}
