// Stand-in for Web API's CORS support (Microsoft.AspNet.WebApi.Cors, assembly System.Web.Http.Cors):
// EnableCors adds a message handler that asks the routed controller's ICorsPolicyProvider attribute
// for a policy, answers a preflight from it and adds the CORS headers to other cross-origin replies.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Cors;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
    public interface ICorsPolicyProvider
    {
        Task<CorsPolicy> GetCorsPolicyAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}

namespace System.Net.Http
{
    public static class HttpRequestMessageExtensions
    {
        /// <summary>Null when the request has no Origin header.</summary>
        public static CorsRequestContext GetCorsRequestContext(this HttpRequestMessage request)
        {
            string Header(string name) => request.Headers.TryGetValues(name, out var values) ? values.FirstOrDefault() : null;
            var origin = Header(CorsConstants.Origin);
            if (origin == null)
                return null;
            var context = new CorsRequestContext
            {
                RequestUri = request.RequestUri, HttpMethod = request.Method.Method, Host = request.Headers.Host,
                Origin = origin, AccessControlRequestMethod = Header(CorsConstants.AccessControlRequestMethod)
            };
            foreach (var header in (Header(CorsConstants.AccessControlRequestHeaders) ?? "").Split(','))
                context.AccessControlRequestHeaders.Add(header);
            return context;
        }
    }

}

namespace System.Web.Http
{
    public static class CorsHttpConfigurationExtensions
    {
        public static void EnableCors(this HttpConfiguration configuration)
        {
            if (!configuration.MessageHandlers.OfType<CorsMessageHandler>().Any())
                configuration.MessageHandlers.Add(new CorsMessageHandler(configuration));
        }
    }

}

namespace System.Web.Http.Cors
{
    internal class CorsMessageHandler : DelegatingHandler
    {
        private readonly HttpConfiguration _configuration;

        public CorsMessageHandler(HttpConfiguration configuration) => _configuration = configuration;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var context = request.GetCorsRequestContext();
            var provider = context == null ? null : FindPolicyProvider(request);
            var policy = provider == null ? null : await provider.GetCorsPolicyAsync(request, cancellationToken);
            if (policy == null)
                return await base.SendAsync(request, cancellationToken);

            var result = new CorsEngine().EvaluatePolicy(context, policy);
            // A rejected preflight gets a bare 400 here, while Web API's own CORS handler puts the
            // result's error messages in the body of that 400.
            var response = context.IsPreflight
                ? request.CreateResponse(result.IsValid ? HttpStatusCode.OK : HttpStatusCode.BadRequest)
                : await base.SendAsync(request, cancellationToken);
            if (result.IsValid)
                foreach (var header in result.ToResponseHeaders())
                    response.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return response;
        }

        private ICorsPolicyProvider FindPolicyProvider(HttpRequestMessage request)
        {
            try
            {
                var controller = _configuration.Services.GetHttpControllerSelector().SelectController(request);
                // Only attributes on the routed controller class are asked here, whereas Web API's
                // attribute-based policy provider factory looks at the selected action's
                // attributes before the controller's.
                return controller.GetCustomAttributes<ICorsPolicyProvider>().FirstOrDefault();
            }
            catch (HttpResponseException)
            {
                return null;
            }
        }
    }
}
