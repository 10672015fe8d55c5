namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public partial class ChangeParentCategory
    {
        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Localize Localize3;

        protected global::System.Web.UI.WebControls.TreeView CategorySelector;

        protected global::System.Web.UI.WebControls.Button SaveButton;

        protected global::System.Web.UI.WebControls.Localize Localize1;
    }
}
