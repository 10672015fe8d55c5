namespace ZenvaLix.Web.UI.Settings.Definitions
{
    public partial class EditDefinitionBaseProperties
    {
        protected global::ZenvaLix.Web.UI.Controls.ValidationSummaryDisplay ValidationSummary1;

        protected global::System.Web.UI.WebControls.TextBox DescriptionTextBox;

        protected global::System.Web.UI.WebControls.CheckBoxList ParentDefinitionCheckboxList;

        protected global::System.Web.UI.WebControls.CustomValidator InheritanceServerValidator;

        protected global::System.Web.UI.WebControls.Panel DefinitionPropertiesPanel;
    }
}
