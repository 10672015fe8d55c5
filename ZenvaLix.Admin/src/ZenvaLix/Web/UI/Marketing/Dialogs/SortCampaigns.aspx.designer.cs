namespace ZenvaLix.Web.UI.Marketing.Dialogs
{
    public partial class SortCampaigns
    {
        protected global::System.Web.UI.WebControls.Literal lt_nodes;

        protected global::System.Web.UI.WebControls.TextBox NewSortOrder;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
