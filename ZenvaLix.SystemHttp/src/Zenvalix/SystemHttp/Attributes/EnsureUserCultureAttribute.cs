using System.Threading;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.SystemHttp.Attributes
{
	/// <summary>
	/// Runs the action under the current back-office user's culture, so texts and formats the
	/// action builds follow the user's language.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
	public class EnsureUserCultureAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuting(HttpActionContext actionContext)
		{
			var culture = ObjectFactory.Instance.Resolve<IUserService>().GetCurrentUserCulture();
			if (culture == null)
				return;

			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;
		}
	}
}
