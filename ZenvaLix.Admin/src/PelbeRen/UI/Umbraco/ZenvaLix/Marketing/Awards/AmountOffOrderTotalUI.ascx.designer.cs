namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Awards
{
    public partial class AmountOffOrderTotalUi {
        protected global::System.Web.UI.WebControls.PlaceHolder NonEditModePlaceHolder;
        protected global::System.Web.UI.WebControls.Label AmountOffOrderTotalLabel;
        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;
        protected global::System.Web.UI.WebControls.TextBox AmountOffOrderTotalText;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator DecimalValidator;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;
        protected global::System.Web.UI.WebControls.ImageButton EditButton;
        protected global::System.Web.UI.WebControls.ImageButton SaveButton;
        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
