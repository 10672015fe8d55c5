namespace PelbeRen.UI.Settings.Catalog
{
	public partial class CreateProductRelationType
	{
		protected global::System.Web.UI.WebControls.TextBox NameTextBox;

		protected global::System.Web.UI.WebControls.RequiredFieldValidator NameRequiredFieldValidator;

		protected global::System.Web.UI.WebControls.CustomValidator NameCustomValidator;

		protected global::System.Web.UI.WebControls.CustomValidator LicenseCustomValidator;

		protected global::System.Web.UI.WebControls.Button CreateButton;
	}
}
