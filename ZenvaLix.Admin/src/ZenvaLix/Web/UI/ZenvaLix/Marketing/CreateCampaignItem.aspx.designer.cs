namespace ZenvaLix.Web.UI.ZenvaLix.Marketing
{
    public partial class CreateCampaignItem
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
    }
}
