/*
 * Master page for dialog windows that does its checks in the constructor, before any page
 * lifecycle event runs. It resolves the backend localization and authentication services, asks an
 * unauthenticated user to log in, and then sets up the backend culture.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Presentation.Web.Pages;
using ZenvaLix.Security;

namespace ZenvaLix.Web.UI.ZenvaLix.MasterPages
{
    public partial class Dialog : System.Web.UI.MasterPage
    {
		public Dialog()
		{
			IBackendLocalizationService service = ObjectFactory.Instance.Resolve<IBackendLocalizationService>();
			IAuthenticationService authenticationService = ObjectFactory.Instance.Resolve<IAuthenticationService>();

			if (!authenticationService.IsAuthenticated())
			{
				authenticationService.PromptForLogin();
			}

			// The culture step comes after the login check and runs in both branches of it.
			service.EnsureBackendCulture();
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}
    }
}
