namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets {
    
    
    public partial class ProductCatalogUi {
        
        /// <summary>
        /// NoProductCatalogSelectedPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder NoProductCatalogSelectedPlaceHolder;
        
        /// <summary>
        /// NoProductCatalogSelectedLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize NoProductCatalogSelectedLabel;
        
        /// <summary>
        /// ProductCatalogInfoPlaceHolder control.
        /// </summary>
        protected global::System.Web.UI.WebControls.PlaceHolder ProductCatalogInfoPlaceHolder;
        
        /// <summary>
        /// NameLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Localize NameLabel;
        
        /// <summary>
        /// ProductCatalogNameLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label ProductCatalogNameLabel;
        
        /// <summary>
        /// SelectProductCatalogButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton SelectProductCatalogButton;
        
        /// <summary>
        /// DeleteTargetButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
