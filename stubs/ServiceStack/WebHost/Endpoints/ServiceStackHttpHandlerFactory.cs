// Stand-in for ServiceStack v3's ServiceStack.WebHost.Endpoints.ServiceStackHttpHandlerFactory, the
// handler that web.config maps to the services' path: each request is routed by the request DTOs'
// [Route] paths to the service's Get/Post/Put/Delete method, and its answer is written as JSON
// (Newtonsoft.Json; enums by name). No route gives 404, a request that can't be read 400, a failing
// service 500 with the error in ResponseStatus; an operation that answers nothing gives 204.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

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

                object result;
                try
                {
                    result = ServiceController.Execute(method, requestDto);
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
                WriteJson(response, statusCode, new { ResponseStatus = new { ErrorCode = errorCode, Message = message } });
            }

            private static void WriteJson(HttpResponse response, int statusCode, object value)
            {
                response.StatusCode = statusCode;
                response.ContentType = "application/json";
                response.Charset = "utf-8";
                response.Write(JsonConvert.SerializeObject(value, JsonSettings));
            }
        }
    }
}
