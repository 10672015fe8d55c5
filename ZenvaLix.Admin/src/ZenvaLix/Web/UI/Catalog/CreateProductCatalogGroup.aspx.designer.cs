namespace ZenvaLix.Web.UI.Catalog
{
    public partial class CreateProductCatalogGroup
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.DropDownList DefinitionDropDown;

        protected global::System.Web.UI.WebControls.CustomValidator UniqueNameValidator;

        protected global::System.Web.UI.WebControls.CustomValidator CustomValidator1;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
