namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Targets
{
    public partial class CategoryUi {
        protected global::System.Web.UI.WebControls.PlaceHolder NoCategorySelectedPlaceHolder;
        protected global::System.Web.UI.WebControls.Localize NoCategorySelectedLabel;
        protected global::System.Web.UI.WebControls.PlaceHolder CategoryInfoPlaceHolder;
        protected global::System.Web.UI.WebControls.Localize NameLabel;
        protected global::System.Web.UI.WebControls.Label CategoryNameLabel;
        protected global::System.Web.UI.WebControls.ImageButton SelectCategoryButton;
        protected global::System.Web.UI.WebControls.ImageButton DeleteTargetButton;
    }
}
