/*
 * Response filter that runs after a service returns and sets Cache-Control on the underlying
 * ASP.NET response to no-cache, whatever the response DTO.
 */
using System.Web;

using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;

namespace ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute
{
	public class NoCacheAttribute : global::ServiceStack.ServiceInterface.ResponseFilterAttribute
	{
		public override void Execute(IHttpRequest req, IHttpResponse res, object responseDto)
		{
			(res.OriginalResponse as HttpResponse).CacheControl = "no-cache";
		}
	}
}
