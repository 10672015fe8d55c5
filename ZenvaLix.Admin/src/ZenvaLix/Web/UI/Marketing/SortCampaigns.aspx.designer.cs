namespace ZenvaLix.Web.UI.Marketing
{
    public partial class SortCampaigns
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter Sorter;
    }
}
