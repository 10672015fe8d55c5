/*
 * Master page hosting a tab view. On load, a content page that implements IHasTabView is given
 * MainTabView to build its tabs. The ZenvaLix script is registered for every page using this
 * master.
 */
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZenvaLix.Presentation.Web.Umbraco;
using ZenvaLix.Umbraco.UI;
using umbraco.uicontrols;
namespace PelbeRen.Umbraco.ZenvaLix.MasterPages
{
    public class UmbracoTabView : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected TabView MainTabView;
        protected ContentPlaceHolder ContentArea;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Page is IHasTabView)
            {
                ((IHasTabView)Page).InitializeTabView(MainTabView);
            }
            JavaScriptFactory.RegisterZenvaLixScript(); 
        }
    }
}
