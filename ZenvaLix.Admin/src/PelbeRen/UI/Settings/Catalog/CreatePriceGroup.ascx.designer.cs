namespace PelbeRen.UI.Settings.Catalog
{
	public partial class CreatePriceGroup
	{
		protected global::System.Web.UI.WebControls.TextBox NameTextBox;

		protected global::System.Web.UI.WebControls.DropDownList CurrencyDropDownList;

		protected global::System.Web.UI.WebControls.CustomValidator PriceGroupCountLicenseValidator;

		protected global::System.Web.UI.WebControls.CustomValidator DifferentialPricingLicenseValidator;

		protected global::System.Web.UI.WebControls.Button CreateButton;
	}
}
