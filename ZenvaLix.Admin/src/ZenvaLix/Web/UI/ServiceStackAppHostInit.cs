/*
 * Starts the ServiceStack host once per application domain. It serves the web services found in
 * the assemblies of each registered IContainsWebservices implementation under the zenvalixapi
 * path, adds no-cache headers to responses, and resolves service dependencies through
 * ObjectFactory.
 */
using Funq;
using ServiceStack.Configuration;
using ServiceStack.WebHost.Endpoints;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Routing;
using ZenvaLix.Infrastructure;
using ZenvaLix.Web.Api;

namespace ZenvaLix.Web.UI
{
    public static class ServiceStackAppHostInit
    {
        private static object _lockObj = new object();
        private static bool _ran = false;

        public static void Initialize()
        {
            // Double-checked lock: the outer test avoids locking once startup is done, and the
            // inner test stops a thread that waited on the lock from initializing a second time.
            // _ran is set before Init, so if Init throws, later calls do not retry.
            if (!_ran)
            {
                lock (_lockObj)
                {
                    if (!_ran)
                    {
                        _ran = true;
                        new ZenvaLixAppHost().Init();
                    }
                }
            }
        }

        public class ZenvaLixAppHost : AppHostBase
        {
            //tell ServiceStack the name of your application and where to find your web services
            public ZenvaLixAppHost()
                : base("ZenvaLix Web Services", GetAssemblies())
            { }

            private static Assembly[] GetAssemblies()
            {
                List<Assembly> list = new List<Assembly>();
                // Each provider contributes the assembly its own type is defined in, and that list
                // is passed to the base constructor as the assemblies to host services from.
                var providers = ObjectFactory.Instance.ResolveAll<IContainsWebservices>();
                foreach (var webserviceProvider in providers)
                {
                    list.Add(webserviceProvider.GetType().Assembly);
                }
                return list.ToArray();
            }

            public override void Configure(Container container)
            {
                var responseHeaders = new Dictionary<string, string>();
                responseHeaders.Add("Cache-Control", "no-cache, no-store, must-revalidate");
                container.Adapter = new WindsorContainerAdapter();
                SetConfig(new EndpointHostConfig
                {
                    ServiceStackHandlerFactoryPath = "zenvalixapi",
                    GlobalResponseHeaders = responseHeaders
                });
            }
        }
    }
}
