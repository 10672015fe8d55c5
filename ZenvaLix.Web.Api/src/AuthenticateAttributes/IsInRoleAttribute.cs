/*
 * Authorization filters that end a request with 403 unless ISecurityService approves, plus the
 * shared AbortRequest helper that sets the status and ends the ServiceStack request. The services
 * are resolved from ObjectFactory on every call instead of being held by the attribute.
 */
using System;
using System.Linq;

using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ServiceStack.WebHost.Endpoints.Extensions;

using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.Web.Api.AuthenticateAttributes
{
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public class IsInRoleAttribute : AuthenticateAttribute
	{
		/// <summary>
		/// Concrete role class to require; it is compared by exact runtime type, so a subclass of
		/// it does not match.
		/// </summary>
		private readonly Type _type;

		public IsInRoleAttribute(Type type) { _type = type; }

		public override void Execute(IHttpRequest req, IHttpResponse res, object requestDto)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			var roles = ObjectFactory.Instance.Resolve<IRoleService>().GetAllRoles();

			// First throws InvalidOperationException when no role from IRoleService has exactly
			// this type, so the request then fails with an exception rather than a 403.
			var roleWritePermissions = roles.First(x => x.GetType() == _type);

			if(securityService.UserIsInRole(roleWritePermissions))
				return;

			this.AbortRequest(res, 403, "Forbidden");
		}
	}

	public static class AuthenticateAttributeExtensions
	{
		public static void AbortRequest(this AuthenticateAttribute authenticateAttribute, IHttpResponse res, int statusCode, string statusDescription)
		{
			res.StatusCode = statusCode;
			res.StatusDescription = statusDescription;

			res.EndServiceStackRequest(false);
		}
	}

	/// <summary>
	/// Unlike the two role attributes, this one can only be placed on methods.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
	public class CanDeleteProductCatalogGroupAttribute : AuthenticateAttribute
	{
		public override void Execute(IHttpRequest req, IHttpResponse res, object requestDto)
		{
			var securityService = ObjectFactory.Instance.Resolve<ISecurityService>();

			if(securityService.CanDeleteProductCatalogGroup())
				return;

			this.AbortRequest(res, 403, "Forbidden");
		}
	}
}
