namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class PercentOffOrderLinesUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NonEditModePlaceHolder;

        protected global::System.Web.UI.WebControls.Label PercentOffOrderLinesLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;

        protected global::System.Web.UI.WebControls.TextBox PercentOffOrderLinesText;

        protected global::System.Web.UI.WebControls.RangeValidator PercentOffRangeValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;

        protected global::System.Web.UI.WebControls.ImageButton EditButton;

        protected global::System.Web.UI.WebControls.ImageButton SaveButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
