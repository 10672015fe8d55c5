namespace ZenvaLix.Web.UI.Settings.Orders
{
    public partial class CreateCountry
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
