// Stand-in for ServiceStack v3's ServiceStack.WebHost.Endpoints.ServiceStackHttpHandlerFactory, the
// handler that web.config maps to the services' path: each request is routed by the request DTOs'
// [Route] paths to the service's Get/Post/Put/Delete method, and its answer is written as JSON
// (Newtonsoft.Json; enums by name). The request filters (AuthenticateAttribute) of the service class
// and of the operation run before the service is built, the response filters after the operation.
// No route gives 404, a request that can't be read 400, a failing filter or service 500 with the
// error in ResponseStatus; an operation that answers nothing gives 204. The status a filter sets
// stands: forms authentication does not turn a 401 into a redirect to its sign-in page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ServiceStack.ServiceInterface.ServiceModel;

namespace ServiceStack.WebHost.Endpoints
{
    public class ServiceStackHttpHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new RestHandler();
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }

        private class RestHandler : IHttpHandler
        {
            private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
            {
                Converters = { new StringEnumConverter() }
            };

            public bool IsReusable
            {
                get { return true; }
            }

            public void ProcessRequest(HttpContext context)
            {
                var request = context.Request;
                var response = context.Response;
                // A 401 that a filter answers goes to the client as such, not as the sign-in page.
                response.SuppressFormsAuthenticationRedirect = true;
                var servicePath = ServiceController.ToServicePath(request.AppRelativeCurrentExecutionFilePath + request.PathInfo);

                if (!ServiceController.TryFind(request.HttpMethod, servicePath, out var method, out var requestType, out var pathValues))
                {
                    WriteError(response, 404, "NotFound", "No service answers " + request.HttpMethod + " " + servicePath);
                    return;
                }

                object requestDto;
                try
                {
                    requestDto = ServiceController.CreateRequest(requestType, ReadJsonBody(request), GetValues(request), pathValues);
                }
                catch (Exception e)
                {
                    WriteError(response, 400, e.GetType().Name, e.Message);
                    return;
                }

                var req = new HttpRequestWrapper(request);
                var res = new HttpResponseWrapper(response);
                object result;
                try
                {
                    foreach (var filter in GetFilters<AuthenticateAttribute>(method))
                    {
                        filter.Execute(req, res, requestDto);
                        if (res.IsClosed) return;
                    }
                    result = ServiceController.Execute(method, requestDto);
                    foreach (var filter in GetFilters<ResponseFilterAttribute>(method))
                    {
                        filter.Execute(req, res, result);
                    }
                }
                catch (Exception e)
                {
                    WriteError(response, 500, e.GetType().Name, e.Message);
                    return;
                }

                if (method.ReturnType == typeof(void) || result == null)
                {
                    response.StatusCode = 204;
                    return;
                }
                WriteJson(response, 200, result);
            }

            /// <summary>The filters on the service class, then those on the operation, each in the order written.</summary>
            private static IEnumerable<T> GetFilters<T>(MethodInfo method)
            {
                return method.ReflectedType.GetCustomAttributes(typeof(T), true)
                    .Concat(method.GetCustomAttributes(typeof(T), true)).Cast<T>();
            }

            private static string ReadJsonBody(HttpRequest request)
            {
                if (request.ContentType == null || request.ContentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) < 0) return null;
                request.InputStream.Position = 0;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    return reader.ReadToEnd();
                }
            }

            private static IEnumerable<KeyValuePair<string, string>> GetValues(HttpRequest request)
            {
                var values = new List<KeyValuePair<string, string>>();
                foreach (var collection in new[] { request.QueryString, request.ContentType != null && request.ContentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0 ? null : request.Form })
                {
                    if (collection == null) continue;
                    values.AddRange(collection.AllKeys.Where(k => k != null).Select(k => new KeyValuePair<string, string>(k, collection[k])));
                }
                return values;
            }

            private static void WriteError(HttpResponse response, int statusCode, string errorCode, string message)
            {
                WriteJson(response, statusCode, new { ResponseStatus = new ResponseStatus { ErrorCode = errorCode, Message = message } });
            }

            private static void WriteJson(HttpResponse response, int statusCode, object value)
            {
                response.StatusCode = statusCode;
                response.ContentType = "application/json";
                response.Charset = "utf-8";
                response.Write(JsonConvert.SerializeObject(value, JsonSettings));
            }
        }

        private class HttpRequestWrapper : IHttpRequest
        {
            public HttpRequestWrapper(HttpRequest request)
            {
                OriginalRequest = request;
            }

            public object OriginalRequest { get; private set; }
        }

        private class HttpResponseWrapper : IHttpResponse
        {
            private readonly HttpResponse _response;

            public HttpResponseWrapper(HttpResponse response)
            {
                _response = response;
            }

            public object OriginalResponse
            {
                get { return _response; }
            }

            public int StatusCode
            {
                get { return _response.StatusCode; }
                set { _response.StatusCode = value; }
            }

            public string StatusDescription
            {
                get { return _response.StatusDescription; }
                set { _response.StatusDescription = value; }
            }

            public bool IsClosed { get; private set; }

            public void Close()
            {
                IsClosed = true;
            }
        }
    }
}
