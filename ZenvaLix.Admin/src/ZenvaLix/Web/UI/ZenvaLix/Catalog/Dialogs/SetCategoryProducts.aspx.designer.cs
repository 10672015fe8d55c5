namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public partial class SetCategoryProducts
    {
        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Label categoryName;

        protected global::System.Web.UI.WebControls.Localize Localize3;

        protected global::System.Web.UI.WebControls.PlaceHolder ProductsPlaceHolder;

        protected global::System.Web.UI.WebControls.CustomValidator ProductCategoriesValidator;

        protected global::System.Web.UI.WebControls.Button SaveButton;

        protected global::System.Web.UI.WebControls.Localize Localize5;

        protected global::System.Web.UI.WebControls.Localize Localize1;
    }
}
