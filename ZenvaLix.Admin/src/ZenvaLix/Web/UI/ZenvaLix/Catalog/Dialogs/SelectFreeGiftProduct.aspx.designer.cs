namespace ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs
{
    public partial class SelectFreeGiftProduct
    {
        protected global::System.Web.UI.WebControls.Localize Localize5;

        protected global::System.Web.UI.WebControls.PlaceHolder ProductSelectorPlaceHolder;

        protected global::System.Web.UI.WebControls.Button SaveButton;
    }
}
