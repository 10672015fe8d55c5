namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards
{
    public partial class DiscountSpecificOrderLineUi
    {
        protected global::System.Web.UI.WebControls.Panel ReadOnlyPanel;

        protected global::System.Web.UI.WebControls.Literal ReadOnlyMessageLiteral;

        protected global::System.Web.UI.WebControls.Panel EditorPanel;

        protected global::System.Web.UI.WebControls.TextBox AmountTextBox;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator DecimalValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;

        protected global::System.Web.UI.WebControls.CustomValidator AmountOffBasedOnAmountTypeSelectedValidator;

        protected global::System.Web.UI.WebControls.DropDownList AmountTypeDropDownList;

        protected global::System.Web.UI.WebControls.DropDownList DiscountTargetDropDownList;

        protected global::System.Web.UI.WebControls.DropDownList ProductTargetDropDownList;

        protected global::System.Web.UI.WebControls.ImageButton EditButton;

        protected global::System.Web.UI.WebControls.ImageButton SaveButton;

        protected global::System.Web.UI.WebControls.ImageButton DeleteButton;
    }
}
