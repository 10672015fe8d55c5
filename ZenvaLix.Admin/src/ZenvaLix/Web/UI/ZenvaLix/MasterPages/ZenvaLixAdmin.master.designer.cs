namespace ZenvaLix.Web.UI.ZenvaLix.MasterPages
{
	public partial class ZenvaLixAdmin
	{
		protected global::ZenvaLix.Presentation.Web.Controls.ClientDependency ClientDependency;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder Head;
		protected global::System.Web.UI.WebControls.PlaceHolder JavaScriptPlaceHolder;
		protected global::System.Web.UI.WebControls.PlaceHolder CssPlaceHolder;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.PlaceHolder TabViewPlaceHolder;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentArea;
	}
}
