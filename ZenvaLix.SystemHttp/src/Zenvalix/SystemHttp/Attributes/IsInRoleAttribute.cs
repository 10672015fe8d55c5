/*
 * A Web API authorization filter. On each request it resolves the security and role services,
 * picks the role whose runtime type equals the type given to the attribute, and sets a 403
 * response when the current user lacks that role.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.SystemHttp.Attributes
{
	/// <summary>
	/// Allows the request only when the current user holds the role whose type was given;
	/// otherwise answers 403.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public class IsInRoleAttribute : AuthorizationFilterAttribute
	{
		private readonly Type _type;

		public IsInRoleAttribute(Type type) { _type = type; }

		/// <summary>
		/// Together with AllowMultiple in the usage, several of these can be stacked. Each filter
		/// runs in turn, and the first one that sets a response stops the request, so the user
		/// needs every listed role.
		/// </summary>
		public override bool AllowMultiple => true;

		public override void OnAuthorization(HttpActionContext actionContext)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			var roles = ObjectFactory.Instance.Resolve<IRoleService>().GetAllRoles();

			// Matching uses the exact runtime type, so an instance of a subclass does not match.
			// First throws when no role has that type.
			var role = roles.First(x => x.GetType() == _type);

			if (securityService.UserIsInRole(role))
				return;

			actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Forbidden");
		}
	}
}
