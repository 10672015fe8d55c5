namespace ZenvaLix.Web.UI.ZenvaLix.Marketing.UserControls
{
    public partial class EditCampaignItemAd
    {
        protected global::System.Web.UI.WebControls.Panel PropertyPanel;
    }
}
