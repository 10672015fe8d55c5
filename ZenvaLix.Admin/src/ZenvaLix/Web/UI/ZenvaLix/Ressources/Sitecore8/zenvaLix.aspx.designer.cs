namespace ZenvaLix.Web.UI.ZenvaLix.Ressources.Sitecore8
{
    public partial class zenvaLix
    {
        protected global::ZenvaLix.Web.Shell.Web.Controls.ClientDependencyShell ClientDependency;

        protected global::System.Web.UI.WebControls.PlaceHolder JavaScriptPlaceHolder;

        protected global::System.Web.UI.WebControls.PlaceHolder CssPlaceHolder;
    }
}
