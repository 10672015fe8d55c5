namespace ZenvaLix.Web.UI.Umbraco.ZenvaLix.Install {
    
    
    public partial class InstallPage {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// installer control.
        /// </summary>
        protected Installer installer;
    }
}
