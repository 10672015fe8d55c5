namespace PelbeRen.UI.Settings.Catalog
{
	public partial class EditProductRelationTypeBaseProperties
	{
		protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

		protected global::System.Web.UI.WebControls.Localize Localize2;

		protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;

		protected global::System.Web.UI.WebControls.CustomValidator LicenseValidator;

		protected global::System.Web.UI.WebControls.Localize Localize3;

		protected global::System.Web.UI.WebControls.Label Label1;

		protected global::System.Web.UI.WebControls.Localize Localize4;
	}
}
