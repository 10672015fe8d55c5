// Stand-in for Umbraco 7's umbraco.BasePages.BasePage and UmbracoEnsuredPage (umbraco assembly; a CMS host, not rebuilt):
// the back office's page bases. CurrentUser is the back-office user of the request; an ensured page sends a request
// without one to the back office's sign-in page (logout.aspx?redir=...) and otherwise runs in the user's language
// (stored as "en" or "da_DK").
using System;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace umbraco.BasePages
{
    public partial class BasePage : Page
    {
        public enum speechBubbleIcon
        {
            save,
            info,
            error,
            success,
            warning
        }

        public static umbraco.BusinessLogic.User CurrentUser
        {
            get { return umbraco.BusinessLogic.User.GetCurrent(); }
        }
    }

    public class UmbracoEnsuredPage : BasePage
    {
        protected override void OnInit(EventArgs e)
        {
            var user = CurrentUser;
            if (user == null)
            {
                Response.Redirect(GlobalSettings.Path + "/logout.aspx?redir=" + Server.UrlEncode(Request.RawUrl), true);
                return;
            }
            if (!string.IsNullOrWhiteSpace(user.Language))
            {
                var culture = CultureInfo.CreateSpecificCulture(user.Language.Replace("_", "-"));
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            base.OnInit(e);
        }
    }
}
