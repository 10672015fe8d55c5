namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    public partial class SortCampaigns
    {
        protected global::umbraco.uicontrols.Pane sortPane;

        protected global::System.Web.UI.WebControls.Literal lt_nodes;

        protected global::System.Web.UI.WebControls.TextBox NewSortOrder;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
