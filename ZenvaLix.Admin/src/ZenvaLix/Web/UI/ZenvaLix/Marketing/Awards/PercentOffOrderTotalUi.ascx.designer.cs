namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class PercentOffOrderTotalUi
    {
        protected global::System.Web.UI.WebControls.Label PercentOffOrderTotalLabel;

        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;

        protected global::System.Web.UI.WebControls.TextBox PercentOffOrderTotalText;

        protected global::System.Web.UI.WebControls.RangeValidator PercentOffRangeValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;

        protected global::System.Web.UI.WebControls.ImageButton EditButton;

        protected global::System.Web.UI.WebControls.ImageButton SaveButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
