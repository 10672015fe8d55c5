namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class CreateDataType
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.DropDownList DefinitionDropDown;

        protected global::System.Web.UI.WebControls.Panel PropertyPanel;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
