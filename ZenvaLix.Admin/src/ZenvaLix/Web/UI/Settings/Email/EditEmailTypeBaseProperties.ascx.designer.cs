namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailTypeBaseProperties
    {
        protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;
    }
}
