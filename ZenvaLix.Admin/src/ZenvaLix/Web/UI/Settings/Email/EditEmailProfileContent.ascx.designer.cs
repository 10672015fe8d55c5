namespace ZenvaLix.Web.UI.Settings.Email
{
    public partial class EditEmailProfileContent
    {
        protected global::System.Web.UI.WebControls.TextBox SubjectTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator SubjectRequiredFieldValidator;

        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.PlaceHolder ContentPicker;
    }
}
