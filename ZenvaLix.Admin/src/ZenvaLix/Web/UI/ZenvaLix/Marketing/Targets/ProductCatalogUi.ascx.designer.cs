namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public partial class ProductCatalogUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NoProductCatalogSelectedPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NoProductCatalogSelectedLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder ProductCatalogInfoPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NameLabel;

        protected global::System.Web.UI.WebControls.Label ProductCatalogNameLabel;

        protected global::System.Web.UI.WebControls.ImageButton SelectProductCatalogButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
