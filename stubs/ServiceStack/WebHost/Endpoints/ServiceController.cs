// Stand-in for ServiceStack v3's service registry and request dispatch: it finds the Service
// classes in the given assemblies, maps each request DTO's [Route] paths to the service method of
// the request's HTTP verb, fills the DTO from the path, the query string, the form and a JSON body,
// and calls the method. The app host registers the assemblies; ServiceStackHttpHandlerFactory
// serves the requests.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;

namespace ServiceStack.WebHost.Endpoints
{
    internal static class ServiceController
    {
        /// <summary>
        /// Only these four method names become operations. A public method named Any, which
        /// ServiceStack serves for every verb, is skipped by this stub, and so is any other verb
        /// name.
        /// </summary>
        private static readonly string[] Verbs = { "GET", "POST", "PUT", "DELETE" };
        private static readonly object Sync = new object();

        private static List<RestPath> _paths = new List<RestPath>();
        private static Dictionary<Type, Dictionary<string, MethodInfo>> _operations = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>Path segment(s) under which the services are served, e.g. "zenvalixapi"; null serves from the site root.</summary>
        internal static string HandlerPath { get; set; }

        /// <summary>Builds a service instance; when unset, the service's parameterless constructor is used.</summary>
        internal static Func<Type, object> ServiceFactory { get; set; }

        internal static void Register(IEnumerable<Assembly> assemblies)
        {
            lock (Sync)
            {
                var paths = new List<RestPath>(_paths);
                var operations = new Dictionary<Type, Dictionary<string, MethodInfo>>(_operations);

                foreach (var serviceType in assemblies.Distinct().SelectMany(GetLoadableTypes)
                    .Where(t => t.IsClass && !t.IsAbstract && typeof(Service).IsAssignableFrom(t)))
                {
                    foreach (var method in serviceType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                    {
                        var verb = method.Name.ToUpperInvariant();
                        var parameters = method.GetParameters();
                        if (!Verbs.Contains(verb) || parameters.Length != 1 || !parameters[0].ParameterType.IsClass) continue;

                        var requestType = parameters[0].ParameterType;
                        if (!operations.TryGetValue(requestType, out var byVerb))
                        {
                            byVerb = new Dictionary<string, MethodInfo>();
                            operations[requestType] = byVerb;
                            foreach (RouteAttribute route in requestType.GetCustomAttributes(typeof(RouteAttribute), true))
                            {
                                paths.Add(new RestPath(requestType, route.Path, route.Verbs));
                            }
                        }
                        byVerb[verb] = method;
                    }
                }

                _paths = paths;
                _operations = operations;
            }
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>Strips the handler path from an app-relative path ("/zenvalixapi/Tree/RootNode" gives "/Tree/RootNode").</summary>
        internal static string ToServicePath(string appRelativePath)
        {
            var path = "/" + (appRelativePath ?? "").TrimStart('~').Trim('/');
            if (string.IsNullOrEmpty(HandlerPath)) return path;

            var prefix = "/" + HandlerPath.Trim('/');
            if (path.Equals(prefix, StringComparison.OrdinalIgnoreCase)) return "/";
            if (path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)) return path.Substring(prefix.Length);
            return path;
        }

        /// <summary>Finds the operation for a verb and service path; the path with the most literal segments wins.</summary>
        internal static bool TryFind(string verb, string servicePath, out MethodInfo method, out Type requestType, out IDictionary<string, string> pathValues)
        {
            method = null;
            requestType = null;
            pathValues = null;
            verb = (verb ?? "GET").ToUpperInvariant();
            var segments = servicePath.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            var operations = _operations;
            foreach (var path in _paths.OrderByDescending(p => p.LiteralCount))
            {
                if (!path.AllowsVerb(verb)) continue;
                if (!operations.TryGetValue(path.RequestType, out var byVerb) || !byVerb.TryGetValue(verb, out var found)) continue;

                var values = path.Match(segments);
                if (values == null) continue;

                method = found;
                requestType = path.RequestType;
                pathValues = values;
                return true;
            }
            return false;
        }

        /// <summary>Creates the request DTO: the JSON body first, then query string and form values, then the path values.</summary>
        internal static object CreateRequest(Type requestType, string jsonBody, IEnumerable<KeyValuePair<string, string>> values, IDictionary<string, string> pathValues)
        {
            var request = Activator.CreateInstance(requestType);
            if (!string.IsNullOrWhiteSpace(jsonBody))
            {
                JsonConvert.PopulateObject(jsonBody, request);
            }
            foreach (var pair in values.Concat(pathValues))
            {
                SetProperty(request, pair.Key, pair.Value);
            }
            return request;
        }

        private static void SetProperty(object request, string name, string value)
        {
            if (string.IsNullOrEmpty(name)) return;
            var property = request.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite) return;
            property.SetValue(request, ConvertValue(value, property.PropertyType), null);
        }

        private static object ConvertValue(string value, Type type)
        {
            if (type == typeof(string)) return value;

            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (string.IsNullOrEmpty(value)) return null;
                type = underlying;
            }
            if (type.IsEnum) return Enum.Parse(type, value, true);

            var converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            return JsonConvert.DeserializeObject(value, type);
        }

        /// <summary>Builds the service and calls the operation; the exception thrown by the operation itself is rethrown as is.</summary>
        internal static object Execute(MethodInfo method, object request)
        {
            var serviceType = method.ReflectedType;
            var service = ServiceFactory != null ? ServiceFactory(serviceType) : Activator.CreateInstance(serviceType);
            try
            {
                return method.Invoke(service, new[] { request });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                (service as IDisposable)?.Dispose();
            }
        }

        private class RestPath
        {
            private readonly string[] _segments;
            private readonly string[] _verbs;

            public RestPath(Type requestType, string path, string verbs)
            {
                RequestType = requestType;
                _segments = (path ?? "").Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                _verbs = string.IsNullOrWhiteSpace(verbs)
                    ? null
                    : verbs.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.ToUpperInvariant()).ToArray();
                LiteralCount = _segments.Count(s => !IsVariable(s));
            }

            public Type RequestType { get; private set; }

            public int LiteralCount { get; private set; }

            public bool AllowsVerb(string verb)
            {
                return _verbs == null || _verbs.Contains(verb);
            }

            private static bool IsVariable(string segment)
            {
                return segment.StartsWith("{") && segment.EndsWith("}");
            }

            /// <summary>The values of the {Name} segments, or null when the path does not match.</summary>
            public IDictionary<string, string> Match(string[] segments)
            {
                // Segments are matched one to one. A trailing wildcard such as {Path*}, which in
                // ServiceStack takes the rest of the path, matches just one segment here. Its
                // value is stored under the name with its asterisk, "Path*", so no property of the
                // DTO receives it.
                if (segments.Length != _segments.Length) return null;

                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < segments.Length; i++)
                {
                    if (IsVariable(_segments[i]))
                    {
                        values[_segments[i].Substring(1, _segments[i].Length - 2)] = Uri.UnescapeDataString(segments[i]);
                    }
                    else if (!string.Equals(_segments[i], segments[i], StringComparison.OrdinalIgnoreCase))
                    {
                        return null;
                    }
                }
                return values;
            }
        }
    }
}
