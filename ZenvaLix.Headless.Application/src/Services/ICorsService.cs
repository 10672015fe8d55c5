using System.Web;
using System.Web.Cors;

namespace ZenvaLix.Headless.Application.Services
{
    /// <summary>
    /// Answers the cross-origin requests of the API's routes from a CORS policy.
    /// </summary>
    public interface ICorsService
    {
        bool ShouldHandle(HttpContext context);

        /// <summary>
        /// Null when the request carries no Origin header.
        /// </summary>
        CorsRequestContext GetCorsRequestContext(HttpContext context);

        void HandleCorsPreflightRequest(HttpContext context, CorsPolicy policy, CorsRequestContext corsRequestContext);

        void HandleCorsRequest(HttpContext context, CorsPolicy policy, CorsRequestContext corsRequestContext);
    }
}
