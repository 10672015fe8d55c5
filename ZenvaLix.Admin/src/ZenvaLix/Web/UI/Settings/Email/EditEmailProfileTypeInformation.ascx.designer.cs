namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileTypeInformation
    {
        protected global::System.Web.UI.WebControls.TextBox FromNameTextBox;

        protected global::System.Web.UI.WebControls.TextBox FromAddressTextBox;

        protected global::System.Web.UI.WebControls.TextBox CcAddressTextBox;

        protected global::System.Web.UI.WebControls.TextBox BccAddressTextBox;
    }
}
