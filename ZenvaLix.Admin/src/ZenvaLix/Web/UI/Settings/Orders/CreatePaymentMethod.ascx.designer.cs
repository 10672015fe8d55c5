namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreatePaymentMethod
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
