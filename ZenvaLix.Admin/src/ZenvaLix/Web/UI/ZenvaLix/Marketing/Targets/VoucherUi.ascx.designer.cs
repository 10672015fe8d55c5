namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets
{
    public partial class VoucherUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NoVouchersAddedPlaceHolder;

        protected global::System.Web.UI.WebControls.Localize NoVouchersAddedLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder VouchersPlaceHolder;

        protected global::System.Web.UI.WebControls.Label lblVoucherName;

        protected global::System.Web.UI.WebControls.Label lblVoucherCodes;

        protected global::System.Web.UI.WebControls.Label lblMaxUsesLeft;

        protected global::System.Web.UI.WebControls.ImageButton exportVoucherButton;

        protected global::System.Web.UI.WebControls.ImageButton editVoucherButton;

        protected global::System.Web.UI.WebControls.ImageButton deleteVoucherButton;
    }
}
