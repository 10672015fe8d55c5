namespace PelbeRen.Umbraco.ZenvaLix.Catalog.Dialogs
{
    public partial class EditVariantPrices
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected EditProductPricing EditProductPrices;
        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
