namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class AmountOffOrderLinesUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NonEditModePlaceHolder;

        protected global::System.Web.UI.WebControls.Label AmountOffOrderLinesLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;

        protected global::System.Web.UI.WebControls.TextBox AmountOffOrderLinesText;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator DecimalValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;

        protected global::System.Web.UI.WebControls.ImageButton EditButton;

        protected global::System.Web.UI.WebControls.ImageButton SaveButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
