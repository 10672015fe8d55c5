namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing {
    
    
    public partial class EditCampaignItemMultilingualAd {
        
        /// <summary>
        /// PropertiesPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder PropertiesPlaceHolder;
        
        /// <summary>
        /// PropertyList control.
        /// </summary>
        protected global::ZenvaLix.Web.UI.Umbraco.ZenvaLix.Controls.PropertyList PropertyList;
    }
}
