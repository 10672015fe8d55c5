namespace ZenvaLix.Web.UI.Catalog
{
    public partial class EditCategory
    {
        protected global::System.Web.UI.WebControls.PlaceHolder PL;
    }
}
