/*
 * Builds a CORS request description from an incoming request's Origin and Access-Control-Request-*
 * headers, evaluates it against a supplied policy through an engine resolved from the object
 * container, and copies the resulting headers onto the response. GetCorsRequestContext returns
 * null when there is no Origin, and neither handler checks for null, so its result must be checked
 * before being passed on. The preflight handler ends the request itself, while the plain handler
 * only adds headers and lets processing continue. ShouldHandle inspects attribute-routed Web API
 * actions matched for the request.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.Cors;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using System.Web.Routing;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    /// <summary>
    /// This class is basically a copy of the deprecated EnableCorsAttribute. The EnableCorsAttribute is
    /// used to setup the cors engine. Instead of using an attribute however, this class has methods
    /// that will allow us to control which controllers / actions will have the cors engine applied.
    /// </summary>
    public class CorsService : ICorsService
    {
        private readonly ICorsEngine _corsEngine;

        public CorsService()
        {
            // The engine is resolved once, when the service is constructed, and reused for every
            // evaluation.
            _corsEngine = ObjectFactory.Instance.Resolve<ICorsEngine>();
        }

        public virtual CorsRequestContext GetCorsRequestContext(HttpContext context)
        {
            string origin = context.Request.Headers.Get(CorsConstants.Origin);

            // A missing or empty Origin header means the request is not treated as a CORS request.
            if (string.IsNullOrEmpty(origin))
            {
                return null;
            }

            var corsRequestContext = new CorsRequestContext
            {
                RequestUri = context.Request.Url,
                HttpMethod = context.Request.HttpMethod,
                Host = context.Request.Url.Host,
                Origin = origin,
                AccessControlRequestMethod = context.Request.Headers.Get(CorsConstants.AccessControlRequestMethod),
            };

            // Values are split on commas without trimming, so "X-A, X-B" adds "X-A" and " X-B"
            // with its leading space.
            var headerValues = context.Request.Headers[CorsConstants.AccessControlRequestHeaders]?.Split(',');

            if (headerValues == null)
            {
                return corsRequestContext;
            }

            foreach (string header in headerValues)
                corsRequestContext.AccessControlRequestHeaders.Add(header);

            return corsRequestContext;
        }

        public virtual void HandleCorsPreflightRequest(HttpContext context, CorsPolicy policy, CorsRequestContext corsRequestContext)
        {
            // A preflight needs Access-Control-Request-Method; without it, or when the policy
            // fails, the answer is 400 with no CORS headers.
            if (!string.IsNullOrEmpty(corsRequestContext.AccessControlRequestMethod) && TryEvaluateCorsPolicy(policy, corsRequestContext, out CorsResult corsResult))
            {
                context.Response.StatusCode = 200;
                WriteCorsHeaders(context, corsResult);
            }
            else
            {
                context.Response.StatusCode = 400;
            }
            // Flushing sends status and headers, suppressing content drops any body, and
            // CompleteRequest skips the remaining pipeline events so no handler runs for the
            // preflight.
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.SuppressContent = true;

            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

        public virtual void HandleCorsRequest(HttpContext context, CorsPolicy policy, CorsRequestContext corsRequestContext)
        {
            // When evaluation fails, the response is left unchanged and the request proceeds
            // normally.
            if (TryEvaluateCorsPolicy(policy, corsRequestContext, out CorsResult corsResult))
            {
                WriteCorsHeaders(context, corsResult);
            }
        }

        public virtual bool ShouldHandle(HttpContext context)
        {
            var httpContextBase = new HttpContextWrapper(context);

            // Attribute-routed Web API matches are stored under the MS_SubRoutes key; when no
            // route matches, null propagates down the chain.
            IHttpRouteData[] routeData = RouteTable.Routes.GetRouteData(httpContextBase)?.Values["MS_SubRoutes"] as IHttpRouteData[];
            IEnumerable<HttpActionDescriptor[]> actionDescriptors = routeData?.Select(route => route.Route.DataTokens["actions"] as HttpActionDescriptor[]);
            IEnumerable<Collection<CorsAttribute>> corsAttributes = actionDescriptors?.SelectMany(des =>
                des?.Select(d => d.ControllerDescriptor.GetCustomAttributes<CorsAttribute>()));

            // A null anywhere in the chain yields false.
            return corsAttributes?.Any() ?? false;
        }

        protected bool TryEvaluateCorsPolicy(CorsPolicy policy, CorsRequestContext corsRequestContext, out CorsResult result)
        {
            result = _corsEngine.EvaluatePolicy(corsRequestContext, policy);

            // A null result from the engine counts as a failed evaluation.
            return result?.IsValid ?? false;
        }

        protected void WriteCorsHeaders(HttpContext context, CorsResult result)
        {
            var headers = result.ToResponseHeaders();

            if (headers == null)
            {
                return;
            }

            foreach (var header in headers)
            {
                // Set replaces any value already present under the same header name.
                context.Response.Headers.Set(header.Key, header.Value);
            }
        }
    }
}
