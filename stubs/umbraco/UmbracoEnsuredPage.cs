// Stand-in for Umbraco 7's back-office page (Umbraco.Web.UI.Pages.UmbracoEnsuredPage; a CMS host, not rebuilt): when the
// page starts, it sets the request's culture to the back-office user's language (stored as "en" or "da_DK").
using System;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Umbraco.Web.UI.Pages
{
    public class UmbracoEnsuredPage : Page
    {
        protected override void OnInit(EventArgs e)
        {
            var user = umbraco.BusinessLogic.User.GetCurrent();
            if (user != null && !string.IsNullOrWhiteSpace(user.Language))
            {
                var culture = CultureInfo.CreateSpecificCulture(user.Language.Replace("_", "-"));
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            base.OnInit(e);
        }
    }
}
