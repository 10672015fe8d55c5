namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public partial class ProductUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NoProductSelectedPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NoProductSelectedLabel;

        protected global::System.Web.UI.WebControls.Repeater ProductTargetsRepeater;

        protected global::System.Web.UI.WebControls.ImageButton SelectProductButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
