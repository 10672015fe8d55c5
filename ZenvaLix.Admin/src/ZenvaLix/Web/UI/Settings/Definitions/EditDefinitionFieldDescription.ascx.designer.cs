namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionFieldDescription
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;
    }
}
