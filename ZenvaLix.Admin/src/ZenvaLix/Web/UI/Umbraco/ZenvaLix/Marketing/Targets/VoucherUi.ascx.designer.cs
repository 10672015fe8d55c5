namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets {
    
    
    public partial class VoucherUi {
        
        /// <summary>
        /// NoVouchersAddedPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder NoVouchersAddedPlaceHolder;
        
        /// <summary>
        /// NoVouchersAddedLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize NoVouchersAddedLabel;
        
        /// <summary>
        /// VouchersPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder VouchersPlaceHolder;
        
        /// <summary>
        /// lblVoucherName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblVoucherName;
        
        /// <summary>
        /// lblVoucherCodes control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblVoucherCodes;
        
        /// <summary>
        /// lblMaxUsesLeft control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblMaxUsesLeft;
        
        /// <summary>
        /// exportVoucherButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton exportVoucherButton;
        
        /// <summary>
        /// editVoucherButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton editVoucherButton;
        
        /// <summary>
        /// deleteVoucherButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton deleteVoucherButton;
    }
}
