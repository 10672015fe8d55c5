namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    public partial class CreateCampaign
    {
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;

        protected global::System.Web.UI.WebControls.Button CreateButton;
    }
}
