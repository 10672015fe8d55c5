namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class SearchProducts
    {
        protected global::System.Web.UI.WebControls.TextBox ProductSkuNumber;
        protected global::System.Web.UI.WebControls.TextBox ProductVariantSkuNumber;
        protected global::System.Web.UI.WebControls.TextBox ProductName;
        protected global::System.Web.UI.WebControls.TextBox ProductDescription;
        protected global::System.Web.UI.WebControls.DropDownList ProductDefinitions;
        protected global::System.Web.UI.WebControls.DropDownList ProductCatalogGroups;
        protected global::System.Web.UI.WebControls.DropDownList ProductCatalogs;
        protected global::System.Web.UI.WebControls.Button SearchButton;
        protected global::umbraco.uicontrols.Pane SearchResultsPanel;
        protected global::System.Web.UI.WebControls.Repeater ProductRepeater;
    }
}
