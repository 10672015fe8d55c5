// Stand-in for ASP.NET's CORS engine (Microsoft.AspNet.Cors, assembly System.Web.Cors): the policy,
// the request context, the engine that checks a request against a policy and the result that turns
// into the Access-Control-* response headers. Only the members the Headless API calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Web.Cors
{
    public static class CorsConstants
    {
        public const string Origin = "Origin";
        public const string AccessControlRequestMethod = "Access-Control-Request-Method";
        public const string AccessControlRequestHeaders = "Access-Control-Request-Headers";
        public const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";
        public const string AccessControlAllowMethods = "Access-Control-Allow-Methods";
        public const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";
    }

    public class CorsPolicy
    {
        public bool AllowAnyHeader { get; set; }
        public bool AllowAnyMethod { get; set; }
        public bool AllowAnyOrigin { get; set; }
        public IList<string> Headers { get; } = new List<string>();
        public IList<string> Methods { get; } = new List<string>();
        public IList<string> Origins { get; } = new List<string>();
    }

    public class CorsRequestContext
    {
        public Uri RequestUri { get; set; }
        public string HttpMethod { get; set; }
        public string Host { get; set; }
        public string Origin { get; set; }
        public string AccessControlRequestMethod { get; set; }
        public ISet<string> AccessControlRequestHeaders { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>An OPTIONS request with an origin and a requested method.</summary>
        public bool IsPreflight => Origin != null && AccessControlRequestMethod != null
                                   && string.Equals(HttpMethod, "OPTIONS", StringComparison.OrdinalIgnoreCase);
    }

    public class CorsResult
    {
        public string AllowedOrigin { get; set; }
        public IList<string> AllowedMethods { get; } = new List<string>();
        public IList<string> AllowedHeaders { get; } = new List<string>();
        public IList<string> ErrorMessages { get; } = new List<string>();
        public bool IsValid => ErrorMessages.Count == 0;

        public IDictionary<string, string> ToResponseHeaders()
        {
            var headers = new Dictionary<string, string>();
            if (AllowedOrigin != null)
                headers[CorsConstants.AccessControlAllowOrigin] = AllowedOrigin;
            // Every allowed method and header is listed, GET, HEAD and POST included, while the
            // library's CorsResult leaves simple methods and simple request headers out of these
            // two headers and can also add credentials, exposed-headers and max-age headers.
            if (AllowedMethods.Count > 0)
                headers[CorsConstants.AccessControlAllowMethods] = string.Join(",", AllowedMethods);
            if (AllowedHeaders.Count > 0)
                headers[CorsConstants.AccessControlAllowHeaders] = string.Join(",", AllowedHeaders);
            return headers;
        }
    }

    public interface ICorsEngine
    {
        CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy);
    }

    /// <summary>
    /// The origin must be allowed; a preflight's requested method and headers must be allowed too.
    /// </summary>
    public class CorsEngine : ICorsEngine
    {
        public CorsResult EvaluatePolicy(CorsRequestContext requestContext, CorsPolicy policy)
        {
            var result = new CorsResult();
            if (!policy.AllowAnyOrigin && !policy.Origins.Contains(requestContext.Origin, StringComparer.OrdinalIgnoreCase))
            {
                result.ErrorMessages.Add($"The origin '{requestContext.Origin}' is not allowed.");
                return result;
            }
            // With any origin allowed, the answer is always "*", which the library also gives when
            // the policy does not support credentials; this policy has no credentials setting at
            // all.
            result.AllowedOrigin = policy.AllowAnyOrigin ? "*" : requestContext.Origin;
            if (!requestContext.IsPreflight)
                return result;

            var method = requestContext.AccessControlRequestMethod;
            if (!policy.AllowAnyMethod && !policy.Methods.Contains(method, StringComparer.OrdinalIgnoreCase))
                result.ErrorMessages.Add($"The method '{method}' is not allowed.");
            result.AllowedMethods.Add(method);

            var headers = requestContext.AccessControlRequestHeaders.Select(h => h.Trim()).Where(h => h.Length > 0).ToList();
            if (!policy.AllowAnyHeader && headers.Any(h => !policy.Headers.Contains(h, StringComparer.OrdinalIgnoreCase)))
                result.ErrorMessages.Add("The requested headers are not allowed.");
            foreach (var header in headers)
                result.AllowedHeaders.Add(header);
            return result;
        }
    }
}
