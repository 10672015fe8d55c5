namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditCategoryBaseProperties
    {
        protected global::System.Web.UI.WebControls.DropDownList CategoryDefinitionDropDown;

        protected global::System.Web.UI.WebControls.CheckBox DisplayOnWebSiteCheckBox;

        protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.AuditInformation ValidationSummary2;

        protected global::System.Web.UI.WebControls.Panel PropertyPanel;
    }
}
