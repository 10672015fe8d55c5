/*
 * An IIS HTTP module that applies CORS handling at the start of each request. The allowed origins
 * are the authorities of the stored authentication redirect URLs plus the current request's own
 * authority. Requests under a listed path prefix are skipped. If any dependency fails to resolve
 * from ObjectFactory, the request gets no CORS handling. Preflight requests go to the service's
 * preflight handler; other requests that have a policy and context go to its normal handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Cors;
using ZenvaLix.Extensions;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Common.Disposeables;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.API.Infrastructure.Middlewares
{
    internal class CorsMiddleware : DisposableBase, IHttpModule
    {
        /// <summary>
        /// Path prefixes that bypass CORS. Matching is a case-insensitive prefix test, so
        /// "/UMBRACO/x" also matches.
        /// </summary>
        private readonly IList<string> _blackList = new List<string>
        {
            "/Sitefinity",
            "/umbraco",
            "/sitecore"
        };
        public void Init(HttpApplication context)
        {
            context.BeginRequest += ContextOnBeginRequest;
        }

        protected override void Dispose(bool isFinalizing)
        {
        }
        
        private void ContextOnBeginRequest(object sender, EventArgs e)
        {
            if (_blackList.Any(b => HttpContext.Current.Request.Path.StartsWith(b, StringComparison.CurrentCultureIgnoreCase )))
            {
                return;
            }
            EntitiesV2.IRepository<EntitiesV2.AuthenticationRedirectUrl> _redirectUrlRepository;
            Func<string, string, string, ICorsPolicyProvider> policyProviderFactory;
            ICorsService _corsService;
            // Dependencies are resolved on every request, and any resolution failure ends the
            // handler quietly.
            try
            {
                _redirectUrlRepository = ObjectFactory.Instance.Resolve<EntitiesV2.IRepository<EntitiesV2.AuthenticationRedirectUrl>>();
                policyProviderFactory = ObjectFactory.Instance.Resolve<Func<string, string, string, ICorsPolicyProvider>>();
                _corsService = ObjectFactory.Instance.Resolve<ICorsService>();
            }
            catch
            {
                return;
            }
            
            if (!_corsService.ShouldHandle(HttpContext.Current))
            {
                return;
            }
            
            // Each stored URL is cut down to scheme, host and port, so a path or query string is
            // dropped. The request's own authority is then appended, and Distinct removes repeats.
            var origins = _redirectUrlRepository.Select().ToArray().Select(url => new Uri(url.Url, UriKind.RelativeOrAbsolute).GetLeftPart(UriPartial.Authority))
                .Concat(new[]{HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority)}).Distinct();
            
            // Origins are passed as one comma-separated string, with "*" for both of the other
            // parameters.
            var corsPolicyProvider = policyProviderFactory(origins.Join(","), "*", "*");
            var context = _corsService.GetCorsRequestContext(HttpContext.Current);
            var policy = corsPolicyProvider?.GetCorsPolicy();
            // The early return keeps a preflight request from also reaching HandleCorsRequest. A
            // null context or policy skips both handlers.
            if (context?.IsPreflight == true && policy != null)
            {
                _corsService.HandleCorsPreflightRequest(HttpContext.Current, policy, context);
                return;
            }

            if (context != null && policy != null)
            {
                _corsService.HandleCorsRequest(HttpContext.Current, policy, context);
            }
        }
    }
}
