// Stand-in for ServiceStack v3's response helpers (ServiceStack.WebHost.Endpoints.Extensions):
// EndServiceStackRequest ends the request from a filter with the status it has set.
using ServiceStack.ServiceHost;

namespace ServiceStack.WebHost.Endpoints.Extensions
{
    public static class HttpResponseExtensions
    {
        /// <summary>Closes the response: no later filter and no service runs, and no body is written.</summary>
        public static void EndServiceStackRequest(this IHttpResponse httpRes, bool skipHeaders)
        {
            httpRes.Close();
        }
    }
}
