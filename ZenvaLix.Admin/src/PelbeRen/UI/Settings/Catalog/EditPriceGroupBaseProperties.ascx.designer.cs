namespace PelbeRen.UI.Settings.Catalog
{
    public partial class EditPriceGroupBaseProperties
    {
        protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;

        protected global::System.Web.UI.WebControls.CustomValidator LicenseValidator;

        protected global::ZenvaLix.Presentation.Web.Controls.SafeDropDownList CurrencyDropDownList;

        protected global::System.Web.UI.WebControls.TextBox VatRateTextBox;
    }
}
