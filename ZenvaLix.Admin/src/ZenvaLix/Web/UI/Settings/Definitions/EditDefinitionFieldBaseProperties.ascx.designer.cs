namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionFieldBaseProperties
    {
        protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.DropDownList DataTypeDropDown;

        protected global::System.Web.UI.WebControls.Panel PropertyPanel;
    }
}
