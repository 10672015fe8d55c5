namespace PelbeRen.Umbraco.ZenvaLix.Catalog
{
    public partial class EditCategoryProducts
    {
        protected global::System.Web.UI.WebControls.Repeater ProductRepeater;
    }
}
