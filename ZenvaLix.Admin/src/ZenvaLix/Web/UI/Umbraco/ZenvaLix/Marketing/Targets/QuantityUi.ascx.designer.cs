namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class QuantityUi
    {
        protected global::System.Web.UI.WebControls.PlaceHolder NonEditModePlaceHolder;
        protected global::System.Web.UI.WebControls.Literal ReadOnlyMessage;
        protected global::System.Web.UI.WebControls.PlaceHolder EditModePlaceHolder;
        protected global::System.Web.UI.WebControls.TextBox MinQuantityText;
        protected global::System.Web.UI.WebControls.RangeValidator QuantityValidator;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;
        protected global::System.Web.UI.WebControls.DropDownList TargetOrderLineOrOrderDropDownList;
        protected global::System.Web.UI.WebControls.ImageButton EditButton;
        protected global::System.Web.UI.WebControls.ImageButton SaveButton;
        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
