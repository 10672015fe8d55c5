namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditCategoryDescription
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::System.Web.UI.WebControls.TextBox DisplayNameTextBox;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.PlaceHolder LongDescriptionPlaceHolder;

        protected global::System.Web.UI.WebControls.Panel PropertyPanel;
    }
}
