namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public partial class ShippingMethodsUI
    {
        protected global::System.Web.UI.WebControls.PlaceHolder SelectedShippingMethodsPlaceHolder;

        protected global::System.Web.UI.WebControls.Label SelectedShippingMethodsLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder SelectShippingMethodsPlaceHolder;

        protected global::System.Web.UI.WebControls.CheckBoxList ShippingMethodsCheckBoxList;

        protected global::System.Web.UI.WebControls.ImageButton EditButton;

        protected global::System.Web.UI.WebControls.ImageButton SaveButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
