namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs
{
    public partial class SortCampaignItems
    {
        protected global::System.Web.UI.WebControls.Literal lt_nodes;

        protected global::System.Web.UI.WebControls.TextBox NewSortOrder;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
