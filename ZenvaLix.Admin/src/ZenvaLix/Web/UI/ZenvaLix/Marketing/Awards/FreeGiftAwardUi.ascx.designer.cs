namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class FreeGiftAwardUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NoProductSelectedPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NoProductSelectedLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder ProductInfoPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NameLabel;

        protected global::System.Web.UI.WebControls.Label ProductNameLabel;

        protected global::System.Web.UI.WebControls.Localize SkuLabel;

        protected global::System.Web.UI.WebControls.Label ProductSkuLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder VariantSkuPlaceholder;

        protected global::System.Web.UI.WebControls.Localize VariantSkuLabel;

        protected global::System.Web.UI.WebControls.Label ProductVariantSkuLabel;

        protected global::System.Web.UI.WebControls.ImageButton SelectProductButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
