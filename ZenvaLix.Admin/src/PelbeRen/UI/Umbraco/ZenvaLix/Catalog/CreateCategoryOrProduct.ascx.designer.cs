namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class CreateCategoryOrProduct
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;
        protected global::System.Web.UI.WebControls.RadioButtonList CreateType;
        protected global::System.Web.UI.WebControls.DropDownList DefinitionDropDown;
        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
