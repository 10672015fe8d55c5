namespace ZenvaLix.Web.UI.Marketing.Dialogs
{
    public partial class GenerateVoucher
    {
        protected global::System.Web.UI.WebControls.TextBox CodeTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ManualCodeValidator;

        protected global::System.Web.UI.WebControls.CustomValidator ManualUniqueVoucherCodeValidator;

        protected global::System.Web.UI.WebControls.TextBox MaxUseTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ManualMaxUseValidator;

        protected global::System.Web.UI.WebControls.Button AddManualButton;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

        protected global::System.Web.UI.WebControls.TextBox PrefixTextBox;

        protected global::System.Web.UI.WebControls.TextBox SuffixTextBox;

        protected global::System.Web.UI.WebControls.TextBox CodeLengthTextBox;

        protected global::System.Web.UI.WebControls.RangeValidator CodeLengthRangeValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator GenerateCodeLengthValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator GenerateRegexLengthValidator;

        protected global::System.Web.UI.WebControls.TextBox GenerateMaxUseTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator GenerateMaxUseValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator GenerateRegexMaxUseValidator;

        protected global::System.Web.UI.WebControls.TextBox NumberToGenerateTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator GenerateNumberToGenValidator;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator GenerateRegexNumberValidator;

        protected global::System.Web.UI.WebControls.Label lblExample;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary2;

        protected global::System.Web.UI.WebControls.Button AddGenerateButton;

        protected global::System.Web.UI.WebControls.Repeater VoucherCodeRepeater;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
