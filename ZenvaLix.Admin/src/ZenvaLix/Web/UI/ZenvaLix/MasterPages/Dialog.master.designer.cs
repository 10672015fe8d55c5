namespace ZenvaLix.Web.UI.ZenvaLix.MasterPages
{
    public partial class Dialog
    {
		protected global::System.Web.UI.WebControls.PlaceHolder JavaScriptPlaceHolder;
		protected global::System.Web.UI.WebControls.PlaceHolder CssPlaceHolder;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder HeaderLabel;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentArea;
    }
}
