namespace PelbeRen.UI.Umbraco.ZenvaLix.Settings.Orders
{
	public partial class CreateOrderNumber
	{
		protected global::System.Web.UI.WebControls.TextBox NameTextBox;

		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

		protected global::System.Web.UI.WebControls.Button CreateButton;
	}
}
