namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Awards {
    
    
    public partial class PercentOffOrderLinesUi {
        
        /// <summary>
        /// NonEditModePlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder NonEditModePlaceHolder;
        
        /// <summary>
        /// PercentOffOrderLinesLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label PercentOffOrderLinesLabel;
        
        /// <summary>
        /// EditModePlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;
        
        /// <summary>
        /// PercentOffOrderLinesText control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox PercentOffOrderLinesText;
        
        /// <summary>
        /// PercentOffRangeValidator control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RangeValidator PercentOffRangeValidator;
        
        /// <summary>
        /// RequiredValidator control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;
        
        /// <summary>
        /// EditButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton EditButton;
        
        /// <summary>
        /// SaveButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton SaveButton;
        
        /// <summary>
        /// DeleteButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
