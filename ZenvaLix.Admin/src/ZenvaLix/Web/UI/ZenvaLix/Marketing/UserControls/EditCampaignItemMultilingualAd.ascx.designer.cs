namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.UserControls
{
    public partial class EditCampaignItemMultilingualAd
    {
        protected global::System.Web.UI.WebControls.Panel PropertyPanel;
    }
}
