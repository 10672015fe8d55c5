namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing
{
    public partial class EditCampaignItemAd {
        protected global::System.Web.UI.WebControls.PlaceHolder PropertiesPlaceHolder;
        protected global::PelbeRen.UI.Umbraco.ZenvaLix.Controls.PropertyList PropertyList;
    }
}
