// ReSharper disable CheckNamespace
namespace PelbeRen.Umbraco.ZenvaLix.Settings.Definitions
{
    public partial class EditDefinitionFieldDescription
    {
        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;

        protected global::PelbeRen.UI.Umbraco.ZenvaLix.Controls.PropertyEditor DescriptionPropertyEditor;
    }
}
