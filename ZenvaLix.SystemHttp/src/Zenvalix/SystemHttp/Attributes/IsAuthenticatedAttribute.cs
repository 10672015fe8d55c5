using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.SystemHttp.Attributes
{
	/// <summary>
	/// Answers 401 unless the authentication service reports a signed-in user; the service is
	/// resolved per request from the container.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
	public class IsAuthenticatedAttribute : AuthorizationFilterAttribute
	{
		public override void OnAuthorization(HttpActionContext actionContext)
		{
			var authenticationService = ObjectFactory.Instance.Resolve<IAuthenticationService>();

			if (authenticationService.IsAuthenticated())
				return;

			actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.Unauthorized, "Unauthorized");
		}
	}
}
