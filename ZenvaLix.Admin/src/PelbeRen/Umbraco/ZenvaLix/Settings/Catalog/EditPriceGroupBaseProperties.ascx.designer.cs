// ReSharper disable CheckNamespace
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog
{
    public partial class EditPriceGroupBaseProperties
    {
        protected global::PelbeRen.UI.Umbraco.ZenvaLix.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;

        protected global::System.Web.UI.WebControls.DropDownList CurrencyDropDownList;

        protected global::System.Web.UI.WebControls.TextBox VatRateTextBox;
    }
}
