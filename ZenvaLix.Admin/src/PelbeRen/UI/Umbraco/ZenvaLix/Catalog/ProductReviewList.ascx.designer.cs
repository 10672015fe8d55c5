namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class ProductReviewList
    {
        protected global::System.Web.UI.WebControls.Repeater ProductReviewRepeater;
    }
}
