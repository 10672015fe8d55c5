/*
 * Request filter that lets a request through only when the IAuthenticationService resolved from
 * ObjectFactory reports an authenticated user.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;

using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Web.Api.AuthenticateAttributes
{
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public class IsAuthenticatedAttribute : AuthenticateAttribute
	{
		public override void Execute(IHttpRequest req, IHttpResponse res, object requestDto)
		{
			var authenticationService = ObjectFactory.Instance.Resolve<IAuthenticationService>();

			if(authenticationService.IsAuthenticated())
				return;

			// AbortRequest, from AuthenticateAttributeExtensions, writes the 401 status and ends
			// the request through ServiceStack.
			this.AbortRequest(res, 401, "Unauthorized");
		}
	}
}
