/*
 * Builds a Web API CORS policy only for preflight requests, using the stored authentication
 * redirect URLs as the source of allowed hosts. On each preflight call it resolves a repository
 * and a policy-provider factory from ObjectFactory. It joins the distinct scheme-host-port
 * prefixes with commas and passes them to the factory along with two "*" strings. Non-preflight
 * requests, and preflights when the table is empty, get a null policy.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Cors;
using System.Web.Http;
using System.Web.Http.Cors;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Headless.Application
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class CorsAttribute : Attribute, System.Web.Http.Cors.ICorsPolicyProvider
    {
        public Task<CorsPolicy> GetCorsPolicyAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var corsRequestContext = request.GetCorsRequestContext();
            if (corsRequestContext.IsPreflight)
            {
                var repository = ObjectFactory.Instance.Resolve<IRepository<AuthenticationRedirectUrl>>();
                var func = ObjectFactory.Instance.Resolve<Func<string, string, string, ICorsPolicyProvider>>();
                // ToArray loads the rows before the in-memory Uri conversion.
                // GetLeftPart(Authority) drops path and query, so two URLs that differ only after
                // the port collapse into one entry under Distinct.
                var hosts = repository.Select()
                                      .ToArray()
                                      .Select(url => new Uri(url.Url, UriKind.RelativeOrAbsolute).GetLeftPart(UriPartial.Authority))
                                      .Distinct()
                                      .ToList();

                if (hosts.Any())
                {
                    // The ?. turns a null provider from the factory into a null policy instead of
                    // an exception.
                    return Task.FromResult(func($"{string.Join(",", hosts)}", "*", "*")?.GetCorsPolicy());
                }
                return Task.FromResult<CorsPolicy>(null);
            }
            return Task.FromResult<CorsPolicy>(null);
        }
    }
}
