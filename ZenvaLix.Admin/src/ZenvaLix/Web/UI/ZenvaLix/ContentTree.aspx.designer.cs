namespace ZenvaLix.Web.UI.ZenvaLix
{
    public partial class ContentTree
    {
        protected global::System.Web.UI.WebControls.PlaceHolder TreePlaceholder;
    }
}
