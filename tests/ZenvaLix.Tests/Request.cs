using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Web;
using System.Web.Compilation;

namespace ZenvaLix.Tests
{
    /// <summary>
    /// A web request to the site, handled in this process: what the web server hands ASP.NET,
    /// so that HttpContext.Current is a real request with its own response.
    /// </summary>
    public class Request : HttpWorkerRequest
    {
        private readonly Uri _url;
        private readonly string _remoteAddress;
        private readonly StringBuilder _body = new StringBuilder();

        public Request(string url, string remoteAddress = "10.0.0.1")
        {
            _url = new Uri(new Uri("http://shop.example/"), url);
            _remoteAddress = remoteAddress;
            // What the ASP.NET host sets for the application: its physical and virtual root.
            AppDomain.CurrentDomain.SetData(".appPath", Root);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var configuration = ConfigurationSystem.GetValue(null);
            // As the site's App_Start Installer does: components live as long as their request.
            if (!_perRequest)
                new Castle.MicroKernel.Lifestyle.PerWebRequestLifestyleModule().Init(new HttpApplication());
            _perRequest = true;
            Context = new HttpContext(this);
            // System.Web takes the process's configuration over when the first request starts and
            // looks for a web.config that only a real host has; the tests keep their own file.
            ConfigurationSystem.SetValue(null, configuration);
            HttpContext.Current = Context;
        }

        private static bool _perRequest;

        private static readonly FieldInfo ConfigurationSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);

        private static string Root => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";

        public HttpContext Context { get; }

        public Dictionary<string, string> ResponseHeaders { get; } = new Dictionary<string, string>();

        public string ResponseBody
        {
            get
            {
                Context.Response.Flush();
                return _body.ToString();
            }
        }

        public override string GetUriPath() => _url.AbsolutePath;
        public override string GetQueryString() => _url.Query.TrimStart('?');
        public override string GetRawUrl() => _url.PathAndQuery;
        public override string GetHttpVerbName() => "GET";
        public override string GetHttpVersion() => "HTTP/1.1";
        public override string GetRemoteAddress() => _remoteAddress;
        public override int GetRemotePort() => 50000;
        public override string GetLocalAddress() => "127.0.0.1";
        public override int GetLocalPort() => 80;
        public override string GetServerName() => _url.Host;
        public override string GetAppPath() => "/";
        public override string GetFilePath() => _url.AbsolutePath;
        public override string MapPath(string virtualPath) => Root + virtualPath.TrimStart('~', '/');
        public override void SendStatus(int statusCode, string statusDescription) { }
        public override void SendKnownResponseHeader(int index, string value) => ResponseHeaders[GetKnownResponseHeaderName(index)] = value;
        public override void SendUnknownResponseHeader(string name, string value) => ResponseHeaders[name] = value;
        public override void SendResponseFromMemory(byte[] data, int length) => _body.Append(Encoding.UTF8.GetString(data, 0, length));
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { }
    }

    /// <summary>The local resources of a screen's markup (which ASP.NET compiles where the site runs), answered by their keys.</summary>
    internal class ResourceKeys : IResourceProvider
    {
        public static void For(string appRelativeVirtualPath)
        {
            typeof(HttpContext).GetMethod("EnsureProviderFactory", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            ((Dictionary<string, IResourceProvider>)typeof(HttpContext).GetField("resource_providers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[VirtualPathUtility.ToAbsolute(appRelativeVirtualPath)] = new ResourceKeys();
        }

        public object GetObject(string resourceKey, CultureInfo culture) => resourceKey;

        public IResourceReader ResourceReader => null;
    }
}
