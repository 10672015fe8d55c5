namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs
{
    public partial class CreateCampaignItem
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.DropDownList DefinitionDropDown;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
