namespace PelbeRen.UI.Umbraco.ZenvaLix.Catalog
{
    public partial class EditProductReviewGroup
    {
        protected ProductReviewList ProductReviewList;
    }
}
